/*
 * Stand-in for the native DVD/BD helper library GTDVDHelperDll_x64, written from the
 * program's DllImport declarations (src/App/Burning/DvdHelper.cs). It does the work by
 * handing on to Debian's tools: mplex (mjpegtools) or ffmpeg, dvdauthor, genisoimage, ffprobe.
 * This header holds what the three .c files share.
 *
 * Every Start call blocks until its job has finished (DvdHelper.cs runs it on a pool thread
 * and issues Stop from another one). The job itself runs on a worker pthread that starts the
 * tool, forwards its output lines to the message callback, reports progress from the size of
 * the output against the size of the input, and calls the complete callback with 0 or an
 * error code before the Start call returns that same code.
 */
#ifndef GTDVDHELPER_H
#define GTDVDHELPER_H

#include <pthread.h>
#include <stdint.h>
#include <sys/types.h>

/* Callback types as the C# delegates declare them:
 * MessageCallback(string msg)        CharSet.Ansi: a NUL-terminated UTF-8 text under Mono.
 * ProgressCallback(int, long, long)  percent 0..100, bytes done, bytes expected.
 * CompleteCallback(int error)        0 = finished well, otherwise one of the codes below. */
typedef void (*gt_msg_cb)(const char *msg);
typedef void (*gt_prog_cb)(int32_t percent, int64_t cur, int64_t all);
typedef void (*gt_done_cb)(int32_t error);

/* Result codes of every Start call and of the complete callback. */
#define GT_OK           0
#define GT_ERR_ARGS    -1   /* missing or bad argument, source file not found */
#define GT_ERR_BUSY    -2   /* the same job is already running */
#define GT_ERR_TOOL    -3   /* the tool is not installed or could not be started */
#define GT_ERR_FAILED  -4   /* the tool ran and reported failure */
#define GT_ERR_STOPPED -5   /* ended by the matching Stop call */
#define GT_ERR_IO      -6   /* a folder or temporary file could not be made */

#define GT_ERRLEN 2048

typedef struct gt_job {
    const char *name;
    pthread_mutex_t lock;
    int busy;               /* a Start call is in progress */
    volatile int stop;      /* Stop was called for the running job */
    pid_t pid;              /* running child (its own process group), 0 when none */
    gt_msg_cb on_msg;
    gt_prog_cb on_prog;
    gt_done_cb on_done;
    char *err;              /* last error text, "" after a good run */
    int64_t total;          /* expected bytes for progress */
    int64_t base;           /* bytes finished by earlier steps of this job */
    int last_percent;
} gt_job;

#define GT_JOB_INIT(nm, buf) { nm, PTHREAD_MUTEX_INITIALIZER, 0, 0, 0, 0, 0, 0, buf, 0, 0, -1 }

/* Everything below is internal to the library: not exported. */
#pragma GCC visibility push(hidden)

/* common.c */
char *gt_utf8(const uint16_t *w);             /* UTF-16 -> malloc'd UTF-8, NULL for NULL */
char *gt_path(const uint16_t *w);             /* as gt_utf8, and '\' becomes '/' */
void gt_message(gt_job *j, const char *fmt, ...);
void gt_progress(gt_job *j, int64_t done);
void gt_fail(gt_job *j, const char *fmt, ...);
int gt_have_tool(const char *tool);
int gt_is_file(const char *p);
int gt_is_dir(const char *p);
int64_t gt_file_size(const char *p);
int64_t gt_tree_size(const char *p);
int gt_mkdirs(const char *p);
void gt_clear_dir(gt_job *j, const char *dir, int (*match)(const char *name), const char *what);
char *gt_dirname(const char *p);
const char *gt_basename(const char *p);
char *gt_join(const char *a, const char *b);
void gt_strip_slashes(char *p);
char *gt_volume_label(const char *folder, const char *fallback);
int gt_run(gt_job *j, char *const argv[], char *const extra_env[], const char *watch);
char *gt_capture(char *const argv[], int *status);
int gt_start(gt_job *j, int (*body)(gt_job *, void *), void *arg, int per_call, gt_prog_cb prog,
             gt_done_cb done_cb);
int gt_stop(gt_job *j);

/* common.c: parts the DVD and BD jobs share */
char *gt_file_arg(const char *p);             /* "file:" + p, so that ffmpeg takes p as a path */
int gt_make_parent(gt_job *j, const char *file);
void gt_parent_if_named(char **p, const char *name); /* a path ending in name means its parent */

/* A Start call's list of sources, its output and its flag, as UTF-8 paths. */
typedef struct gt_list {
    int n;
    char **src;
    char *out;
    int flag;
} gt_list;

void gt_read_list(gt_list *a, int32_t n, const uint16_t *out, const uint16_t **src, int32_t flag);
void gt_free_list(gt_list *a);
int gt_check_sources(gt_job *j, gt_list *a);  /* sources exist; j->total becomes their size */

/* Image of an authored folder (the one holding sub, or sub itself) with genisoimage and opts
 * (NULL-terminated); label names the disc when the folder's name gives none. */
int gt_start_image(gt_job *j, const uint16_t *folder, const uint16_t *out, const char *sub,
                   const char *label, const char *const opts[], int per_call, gt_prog_cb prog,
                   gt_done_cb done_cb);

/* probe.c: what ffprobe says about a media file */
typedef struct gt_stream {
    int index;
    int pid;                /* container stream id (MPEG-TS PID) when there is one, else index */
    char type[16];          /* video / audio / subtitle / ... */
    char codec[64];
    char longname[160];
    char profile[64];
    int width, height;
    char rate[32];
    int sample_rate, channels;
    char layout[64];
    char lang[16];
} gt_stream;

#define GT_MAXSTREAMS 64
typedef struct gt_probe {
    char format[64];
    double duration;
    int n;
    gt_stream s[GT_MAXSTREAMS];
} gt_probe;

int gt_probe_file(const char *path, gt_probe *p);
double gt_rate_value(const char *rate);

#pragma GCC visibility pop

#endif
