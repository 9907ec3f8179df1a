/* Stand-in for the native library Brilemex.Engine: a machine with no camera, no microphone and no GPU. */
#include <stdbool.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>

/* The error context: C# reads messages 0..count-1 through ctx_errs, then calls ctx_reset. */
typedef struct {
	char errs[16][512];
	uint64_t count;
} context;

static context default_context;

void *ctx_default(void) { return &default_context; }
void ctx_reset(context *ctx) { ctx->count = 0; }
uint64_t ctx_errs_count(context *ctx) { return ctx->count; }
const char *ctx_errs(context *ctx, uint64_t index) { return index < ctx->count ? ctx->errs[index] : NULL; }

/* Records an error and answers "failed" (true), as every caller reads the return. */
static bool fail(context *ctx, const char *message, const char *detail) {
	if (ctx->count < 16) {
		snprintf(ctx->errs[ctx->count++], sizeof ctx->errs[0], "%s%s", message, detail ? detail : "");
	}
	return true;
}

/* Capture: the source is never set, so there is no frame and no recording. */
typedef struct { void *source, *aux; const double *matrix, *pose; } capture_config;

typedef struct {
	double camera_matrix[9];
	double camera_pose[16];
	bool upper_body_mode;
	bool visualization;
} capture;

uint64_t cap_sizeof(void) { return sizeof(capture); }

static void set_parameters(capture *cap, const double *matrix, const double *pose) {
	if (matrix) memcpy(cap->camera_matrix, matrix, sizeof cap->camera_matrix);
	if (pose) memcpy(cap->camera_pose, pose, sizeof cap->camera_pose);
}

bool cap_create(context *err, capture *cap, const capture_config *config) {
	memset(cap, 0, sizeof *cap);
	set_parameters(cap, config->matrix, config->pose);
	return false;
}

bool cap_destroy(context *err, capture *cap) { return false; }

bool cap_webcams(context *err, capture *cap, void *buffer, int buffer_max, int *count) { *count = 0; return false; }
bool cap_microphones(context *err, capture *cap, void *buffer, int buffer_max, int *count) { *count = 0; return false; }

bool cap_clear_source(context *err, capture *cap) { return false; }

bool cap_set_source_webcam(context *err, capture *cap, const void *camera, const void *format, const void *microphone,
		const double *camera_matrix, const double *camera_pose) {
	return fail(err, "No camera: this machine has no webcam to capture from.", NULL);
}

bool cap_set_source_file(context *err, capture *cap, const char *path, const double *camera_matrix, const double *camera_pose) {
	return fail(err, "Video file capture is not available: this engine has no video decoder. File: ", path);
}

bool cap_set_camera_parameters(context *err, capture *cap, const double *camera_matrix, const double *camera_pose) {
	set_parameters(cap, camera_matrix, camera_pose);
	return false;
}

bool cap_set_upper_body_mode(context *err, capture *cap, bool upper_body_mode) {
	cap->upper_body_mode = upper_body_mode;
	return false;
}

bool cap_recording_start(context *err, capture *cap) {
	return fail(err, "Cannot record: no capture source is set (this machine has no camera).", NULL);
}

bool cap_recording_stop(context *err, capture *cap, const char **path) { *path = NULL; return false; }
bool cap_recording(context *err, capture *cap, bool *is_full) { *is_full = false; return false; }

bool cap_get_latest_frame_rgb24(context *err, capture *cap, uint8_t *bytes, int length, bool *got_frame,
		double *keypoints, double *confidence) {
	*got_frame = false;
	return false;
}

bool cap_width(context *err, capture *cap, int *width) { *width = 0; return false; }
bool cap_height(context *err, capture *cap, int *height) { *height = 0; return false; }

bool cap_get_enable_tracking_visualization(capture *cap) { return cap->visualization; }
void cap_set_enable_tracking_visualization(capture *cap, bool visualization) { cap->visualization = visualization; }

/* Detector: needs a GPU this machine lacks, so it is never created. The C# side marshals these
   bools as 4-byte BOOL, hence int. */
typedef struct { char model_path[4096]; } detector;

uint64_t detect_sizeof(void) { return sizeof(detector); }

int detect_create(context *runtime, detector *state, const char *path) {
	return fail(runtime, "No GPU: the detector needs a CUDA-capable NVIDIA GPU, which this machine lacks. Model: ", path);
}

void detect_destroy(detector *state) {}

int detect_run(context *runtime, detector *state, const void *input, int *result_count, void **result_data) {
	*result_count = 0;
	*result_data = NULL;
	return fail(runtime, "No GPU: the detector was not created.", NULL);
}

/* Curve fitting: the engine's own numeric routine, not reproduced here. */
int fit_run(context *handle, const double *poses, int n_features, int n_salients, const int *salient_indices, double *out_params) {
	return fail(handle, "Curve fitting is not available: the native engine on this machine is a stand-in without its fitting routine.", NULL);
}
