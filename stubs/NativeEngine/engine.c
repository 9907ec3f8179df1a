/* Stand-in for the native library Brilemex.Engine: a machine with one stand-in webcam, no microphone and no GPU. */
#include <stdbool.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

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

/* Capture: one stand-in webcam (no real device is read) whose frames are a moving pattern computed from the
   frame number, which runs from the moment the source is set at the chosen profile's rate. A recording writes
   every frame the webcam delivers between start and stop to a Y4M video file. There is no microphone. */
typedef struct { void *source, *aux; const double *matrix, *pose; } capture_config;

typedef struct { uint32_t width, height; int64_t time_per_frame_100ns; int32_t pixel_format, codec_id; } webcam_profile;
typedef struct { char name[1024]; char key[1024]; webcam_profile profiles[256]; int32_t count; } webcam;

static const webcam_profile stand_in_profiles[] = { { 640, 360, 400000, 0, 13 }, { 320, 240, 400000, 0, 13 } };
#define STAND_IN_KEY "stand-in-webcam-0"

typedef struct {
	double camera_matrix[9];
	double camera_pose[16];
	bool upper_body_mode;
	bool visualization;
	webcam_profile format; /* width 0: no source */
	struct timespec started;
	FILE *recording;
	int64_t next_recorded_frame;
	uint8_t *planes;
	char recording_path[4096];
} capture;

uint64_t cap_sizeof(void) { return sizeof(capture); }

static void set_parameters(capture *cap, const double *matrix, const double *pose) {
	if (matrix) memcpy(cap->camera_matrix, matrix, sizeof cap->camera_matrix);
	if (pose) memcpy(cap->camera_pose, pose, sizeof cap->camera_pose);
}

/* The webcam's frame number now: whole frame intervals since the source was set. */
static int64_t current_frame(const capture *cap) {
	struct timespec now;
	clock_gettime(CLOCK_MONOTONIC, &now);
	int64_t elapsed_100ns = (now.tv_sec - cap->started.tv_sec) * 10000000LL + (now.tv_nsec - cap->started.tv_nsec) / 100;
	return elapsed_100ns / cap->format.time_per_frame_100ns;
}

/* Frame n: colour gradients that scroll with n and a white bar that crosses the frame from left to right. */
static void draw_frame(const capture *cap, int64_t n, uint8_t *rgb) {
	int width = (int) cap->format.width, height = (int) cap->format.height;
	int bar = (int) (n * 8 % width);
	for (int y = 0; y < height; y++) {
		for (int x = 0; x < width; x++, rgb += 3) {
			bool on_bar = x >= bar && x < bar + 16;
			rgb[0] = on_bar ? 255 : (uint8_t) (x + n * 4);
			rgb[1] = on_bar ? 255 : (uint8_t) (y + n * 2);
			rgb[2] = on_bar ? 255 : (uint8_t) (x + y);
		}
	}
}

/* Appends frames up to the current one to the recording, as Y4M 4:4:4 planes (BT.601). */
static void record_frames(capture *cap) {
	size_t pixels = (size_t) cap->format.width * cap->format.height;
	for (int64_t last = current_frame(cap); cap->next_recorded_frame <= last; cap->next_recorded_frame++) {
		uint8_t *rgb = cap->planes + pixels * 3;
		draw_frame(cap, cap->next_recorded_frame, rgb);
		for (size_t i = 0; i < pixels; i++, rgb += 3) {
			int r = rgb[0], g = rgb[1], b = rgb[2];
			cap->planes[i] = (uint8_t) (((66 * r + 129 * g + 25 * b + 128) >> 8) + 16);
			cap->planes[pixels + i] = (uint8_t) (((-38 * r - 74 * g + 112 * b + 128) >> 8) + 128);
			cap->planes[pixels * 2 + i] = (uint8_t) (((112 * r - 94 * g - 18 * b + 128) >> 8) + 128);
		}
		fputs("FRAME\n", cap->recording);
		fwrite(cap->planes, 1, pixels * 3, cap->recording);
	}
}

static void end_recording(capture *cap) {
	if (!cap->recording) return;
	record_frames(cap);
	fclose(cap->recording);
	free(cap->planes);
	cap->recording = NULL;
	cap->planes = NULL;
}

bool cap_create(context *err, capture *cap, const capture_config *config) {
	memset(cap, 0, sizeof *cap);
	set_parameters(cap, config->matrix, config->pose);
	return false;
}

bool cap_clear_source(context *err, capture *cap) {
	if (cap->recording) {
		end_recording(cap);
		remove(cap->recording_path);
	}
	cap->format.width = 0;
	return false;
}

bool cap_destroy(context *err, capture *cap) { return cap_clear_source(err, cap); }

bool cap_webcams(context *err, capture *cap, void *buffer, int buffer_max, int *count) {
	*count = buffer_max > 0;
	if (*count) {
		webcam *camera = buffer;
		memset(camera, 0, sizeof *camera);
		strcpy(camera->name, "Stand-in webcam (test pattern)");
		strcpy(camera->key, STAND_IN_KEY);
		camera->count = sizeof stand_in_profiles / sizeof stand_in_profiles[0];
		memcpy(camera->profiles, stand_in_profiles, sizeof stand_in_profiles);
	}
	return false;
}

bool cap_microphones(context *err, capture *cap, void *buffer, int buffer_max, int *count) { *count = 0; return false; }

bool cap_set_source_webcam(context *err, capture *cap, const void *camera, const void *format, const void *microphone,
		const double *camera_matrix, const double *camera_pose) {
	const webcam_profile *profile = format;
	if (strcmp(((const webcam *) camera)->key, STAND_IN_KEY) != 0) {
		return fail(err, "No such webcam: ", ((const webcam *) camera)->name);
	}
	if (microphone) return fail(err, "No such microphone: this machine has none.", NULL);
	for (size_t i = 0; i < sizeof stand_in_profiles / sizeof stand_in_profiles[0]; i++) {
		if (memcmp(profile, &stand_in_profiles[i], sizeof *profile) == 0) {
			cap_clear_source(err, cap);
			cap->format = *profile;
			clock_gettime(CLOCK_MONOTONIC, &cap->started);
			set_parameters(cap, camera_matrix, camera_pose);
			return false;
		}
	}
	return fail(err, "The webcam does not offer this format.", NULL);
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
	static unsigned recordings;
	if (!cap->format.width) return fail(err, "Cannot record: no capture source is set.", NULL);
	if (cap->recording) return fail(err, "Cannot record: a recording is already running.", NULL);
	const char *folder = getenv("TMPDIR");
	snprintf(cap->recording_path, sizeof cap->recording_path, "%s/brilemex-capture-%d-%u.y4m", folder && *folder ? folder : "/tmp", (int) getpid(), recordings++);
	if (!(cap->recording = fopen(cap->recording_path, "wb"))) return fail(err, "Cannot record: cannot write ", cap->recording_path);
	cap->planes = malloc((size_t) cap->format.width * cap->format.height * 6);
	fprintf(cap->recording, "YUV4MPEG2 W%u H%u F10000000:%lld Ip A1:1 C444\n", cap->format.width, cap->format.height, (long long) cap->format.time_per_frame_100ns);
	cap->next_recorded_frame = current_frame(cap);
	return false;
}

bool cap_recording_stop(context *err, capture *cap, const char **path) {
	*path = cap->recording ? cap->recording_path : NULL;
	end_recording(cap);
	return false;
}

bool cap_recording(context *err, capture *cap, bool *is_full) { *is_full = cap->recording != NULL; return false; }

bool cap_get_latest_frame_rgb24(context *err, capture *cap, uint8_t *bytes, int length, bool *got_frame,
		double *keypoints, double *confidence) {
	*got_frame = false; /* no keypoints: the program's own tracker reads the frame */
	if (!cap->format.width) return fail(err, "No frame: no capture source is set.", NULL);
	if ((size_t) length < (size_t) cap->format.width * cap->format.height * 3) return fail(err, "The frame buffer is too small.", NULL);
	if (cap->recording) record_frames(cap);
	draw_frame(cap, current_frame(cap), bytes);
	return false;
}

bool cap_width(context *err, capture *cap, int *width) { *width = (int) cap->format.width; return false; }
bool cap_height(context *err, capture *cap, int *height) { *height = (int) cap->format.height; return false; }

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
