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

/* Detector: no model runs here; it reports one person standing in the middle of the frame it is given. The C# side
   marshals these bools as 4-byte BOOL, hence int. */
typedef struct {
	int data_type, data_layout, channel_order;
	struct { int type; double mean[4], std[4]; } value_range;
	int width, height;
	const uint8_t *data;
} detect_input;

typedef struct { int x, y, width, height; double score; } detection;

typedef struct { char model_path[4096]; detection result; } detector;

uint64_t detect_sizeof(void) { return sizeof(detector); }

int detect_create(context *runtime, detector *state, const char *path) {
	memset(state, 0, sizeof *state);
	snprintf(state->model_path, sizeof state->model_path, "%s", path);
	return false;
}

void detect_destroy(detector *state) {}

/* The person's box: the middle quarter of the width, from a tenth of the height to nine tenths. */
int detect_run(context *runtime, detector *state, const detect_input *input, int *result_count, void **result_data) {
	state->result = (detection){ input->width * 3 / 8, input->height / 10, input->width / 4, input->height * 4 / 5, 0.9 };
	*result_count = input->width > 0 && input->height > 0 ? 1 : 0;
	*result_data = &state->result;
	return false;
}

/* Curve fitting: poses holds, per frame, a (time, value) pair for each of the n_features values; the keys stand at the
   salient frames with the sampled values, and between two keys the out and in tangents of the cubic (Hermite, weights
   1/3) are fitted to the samples between them by least squares, pulled slightly toward the straight line where few
   samples constrain them. out_params gets, per salient per feature: in tangent, in weight, value, out tangent, out
   weight. */
static void fit_segment(const double *poses, int n_features, int feature, int first, int last, double *out_tangent, double *in_tangent) {
	double t0 = poses[((size_t)first * n_features + feature) * 2], p0 = poses[((size_t)first * n_features + feature) * 2 + 1];
	double t1 = poses[((size_t)last * n_features + feature) * 2], p1 = poses[((size_t)last * n_features + feature) * 2 + 1];
	double span = t1 - t0, chord = p1 - p0, ridge = 1e-6;
	double a00 = ridge, a01 = 0, a11 = ridge, b0 = ridge * chord, b1 = ridge * chord;
	if (span <= 0) { *out_tangent = *in_tangent = 0; return; }
	for (int i = first + 1; i < last; i++) {
		double s = (poses[((size_t)i * n_features + feature) * 2] - t0) / span;
		double h00 = 2 * s * s * s - 3 * s * s + 1, h10 = s * s * s - 2 * s * s + s;
		double h01 = -2 * s * s * s + 3 * s * s, h11 = s * s * s - s * s;
		double r = poses[((size_t)i * n_features + feature) * 2 + 1] - h00 * p0 - h01 * p1;
		a00 += h10 * h10; a01 += h10 * h11; a11 += h11 * h11;
		b0 += h10 * r; b1 += h11 * r;
	}
	double det = a00 * a11 - a01 * a01;
	*out_tangent = (b0 * a11 - b1 * a01) / det / span;
	*in_tangent = (a00 * b1 - a01 * b0) / det / span;
}

int fit_run(context *handle, const double *poses, int n_features, int n_salients, const int *salient_indices, double *out_params) {
	if (n_salients < 1) return false;
	for (int f = 0; f < n_features; f++) {
		for (int j = 0; j < n_salients; j++) {
			double *key = out_params + ((size_t)j * n_features + f) * 5;
			key[1] = key[4] = 1.0 / 3;
			key[2] = poses[((size_t)salient_indices[j] * n_features + f) * 2 + 1];
			if (j + 1 < n_salients) {
				fit_segment(poses, n_features, f, salient_indices[j], salient_indices[j + 1], &key[3], &key[5 * n_features]);
			}
		}
		/* The ends run on straight. */
		out_params[f * 5] = out_params[f * 5 + 3];
		out_params[((size_t)(n_salients - 1) * n_features + f) * 5 + 3] = out_params[((size_t)(n_salients - 1) * n_features + f) * 5];
	}
	return false;
}
