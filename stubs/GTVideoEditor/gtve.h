/*
 * Stand-in for the native video editor library GTVideoEditorDll_x64 (not served, and none exists
 * for this machine). Written from the program's DllImport declarations in
 * src/App/Burning/VideoEditor.cs; the work is done by Debian's ffprobe and ffmpeg.
 *
 * This header is shared by probe.c (strings, processes, ffprobe, the stream queries and the
 * registration calls) and convert.c (converter and splitter handles, conversions and splits).
 */
#ifndef GTVE_H
#define GTVE_H

#include <stdint.h>
#include <sys/types.h>

#define GTAPI __attribute__((visibility("default")))
#pragma GCC visibility push(hidden)

/* Delegates of VideoEditor.cs, marshalled by Mono as plain C function pointers (StdCall is the
 * plain C convention on x64 Linux). MessageCallback is CharSet.Unicode: it receives UTF-16. */
typedef void (*gt_progress_cb)(int percent, int64_t current_ms, int64_t total_ms);
typedef void (*gt_status_cb)(int status);
typedef void (*gt_message_cb)(const uint16_t *message);

/* Return codes: 0 is ERR_NONE (success), as every caller in VideoEditor.cs tests it. */
enum {
    GT_OK = 0,
    GT_ERR_ARGUMENT = 1,    /* missing path or bad value */
    GT_ERR_HANDLE = 2,      /* not a live handle of the right kind */
    GT_ERR_OPEN = 3,        /* ffprobe could not read the input */
    GT_ERR_NO_VIDEO = 4,    /* the input has no video stream */
    GT_ERR_BUSY = 5,        /* the handle is already running a job */
    GT_ERR_SPAWN = 6,       /* ffprobe/ffmpeg could not be started */
    GT_ERR_FFMPEG = 7,      /* ffmpeg ended with an error */
    GT_ERR_STOPPED = 8,     /* stopped by a Stop... call */
    GT_ERR_MEMORY = 9,
    GT_ERR_OUTPUT = 10      /* output folder could not be made */
};

/* Stream kinds as the callers read SessionCount: 1 video, 2 audio, 3 subtitle. */
enum { GT_OTHER = 0, GT_VIDEO = 1, GT_AUDIO = 2, GT_SUBTITLE = 3 };

typedef struct {
    int index;          /* stream index in the file (ffprobe "index") */
    int type;           /* GT_VIDEO / GT_AUDIO / GT_SUBTITLE, GT_OTHER for anything else */
    int ord;            /* position among the streams of its type (ffmpeg's 0:v:N / 0:a:N / 0:s:N) */
    int width, height;
    int channels, sample_rate;
    int attached_pic;   /* cover art: not counted as a video stream */
    double sar;         /* sample aspect ratio, 0 if unknown */
    double fps;         /* frame rate, 0 if none */
    double bit_rate;    /* bits per second, 0 if unknown */
    double duration;    /* seconds, 0 if unknown */
    double tag_bytes;   /* NUMBER_OF_BYTES tag, 0 if absent */
    char codec[32];
    char lang[64];
} gt_stream;

typedef struct {
    int count;
    gt_stream *s;
    double duration;    /* seconds */
} gt_probe;

/* probe.c */
char *gt_utf8(const uint16_t *s);                 /* malloc'd UTF-8 copy; NULL for NULL */
char *gt_path(const uint16_t *s);                 /* as gt_utf8, with '\' turned into '/' */
void gt_message(const char *fmt, ...) __attribute__((format(printf, 1, 2)));
void gt_message_line(const char *line);

typedef void (*gt_line_fn)(void *ctx, char *line);
/* Runs argv[0] from PATH with stdin on /dev/null, hands each stdout line to out_fn and each
 * stderr line to err_fn (either may be NULL: the lines are dropped), and calls started(ctx, pid)
 * once the process runs and started(ctx, 0) once it has ended, before it is reaped. Returns the exit status (0..255), -1 if it could not be started, or -2
 * if it was reaped elsewhere. */
int gt_run(char *const argv[], gt_line_fn out_fn, gt_line_fn err_fn, void *ctx,
           void (*started)(void *ctx, pid_t pid));

int gt_probe_file(const char *path, gt_probe *p);   /* GT_OK or an error code */
void gt_probe_free(gt_probe *p);

#pragma GCC visibility pop

#endif
