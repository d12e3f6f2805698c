/*
 * Stand-in for the native video editor library GTVideoEditorDll_x64 (not served, and none exists
 * for this machine). Written from the program's DllImport declarations in
 * src/App/Burning/VideoEditor.cs; the work is done by Debian's ffprobe and ffmpeg.
 *
 * This file: the converter and splitter handles and their jobs.
 *   StartConvertToVCDMpeg / SVCDMpeg / DVDMpeg   one MPEG program stream at outputPath
 *                                                (ffmpeg -target pal|ntsc-vcd / -svcd / -dvd)
 *   StartSplitToDVDStream                        elementary streams in outputDirectory:
 *                                                  <name>.m2v (MPEG-2, 720x576/480)
 *   StartSplitToBD1080PStream                      <name>.264 (H.264, 1920x1080)
 *   StartSplitToBD4KStream                         <name>.265 (HEVC 10-bit, 3840x2160)
 *                                                and for each chosen audio stream n = 1, 2, ...
 *                                                  <name>_a<n>.ac3 (or the source's own AC-3 /
 *                                                  MP2 (DVD), E-AC-3 / DTS / TrueHD (BD) at 48 kHz,
 *                                                  copied: .ac3 .mp2 .eac3 .dts .thd)
 *                                                and for each chosen subtitle stream n:
 *                                                  <name>_s<n>.srt (text), .sup (PGS), .mks (other
 *                                                  picture subtitles, copied into Matroska)
 * A start call blocks until ffmpeg ends (VideoEditor.cs runs it on a pool thread). Meanwhile the
 * progress callback gets (percent 0..100, done ms, total ms) from ffmpeg's -progress output, the
 * message callback gets ffmpeg's messages, and at the end the status callback gets the same code
 * the call returns: 0 done, otherwise an error code (8 when stopped). The matching Stop call kills
 * the running ffmpeg.
 *
 * Streams: streamIndices holds stream indexes in the file (TrackCount of GetStreamInfo, as the
 * track picker returns them). The video is the first video stream listed; with none listed,
 * inputIndex picks the inputIndex-th video stream (0-based; -1 or out of range: the largest).
 * Audio is every audio stream listed (VCD 1, SVCD 2, DVD 8 at most); with none listed, the
 * largest. Subtitles are only those listed: VCD and SVCD burn the first into the picture, the DVD
 * MPEG carries picture subtitles as DVD subpictures (or burns the first text one in), the splits
 * write them as files (above).
 * Picture: videoStandard 1 PAL (25 fps), 2 NTSC (29.97 fps), else from the source frame rate;
 * aspectMode 1 4:3, 2 16:9, else the handle's aspect ratio (SetVideo...AspectRadio), else from
 * the source. Transform mode 0 (letterbox, the default) fits the whole picture with black bars, 1
 * crops it to fill.
 */
#define _GNU_SOURCE
#include "gtve.h"

#include <errno.h>
#include <limits.h>
#include <math.h>
#include <pthread.h>
#include <signal.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define MAGIC_CONVERTER 0x47544356u
#define MAGIC_SPLITTER 0x47545350u
#define MAX_PICK 32

typedef struct gt_handle {
    uint32_t magic;
    int mode;                   /* 0 letterbox (default), 1 crop */
    int aspect_w, aspect_h;     /* 0 = not set */
    int running, stop_requested, free_pending;
    pid_t pid;
    struct gt_handle *next;
} gt_handle;

static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;
static gt_handle *g_handles;

/* g_lock held */
static gt_handle *find_handle(void *p, uint32_t magic)
{
    gt_handle *h;
    for (h = g_handles; h; h = h->next)
        if (h == p && h->magic == magic && !h->free_pending)
            return h;
    return NULL;
}

/* g_lock held */
static void unlink_handle(gt_handle *h)
{
    gt_handle **pp;
    for (pp = &g_handles; *pp; pp = &(*pp)->next)
        if (*pp == h) {
            *pp = h->next;
            break;
        }
    free(h);
}

static void *new_handle(uint32_t magic)
{
    gt_handle *h = calloc(1, sizeof *h);
    if (!h)
        return NULL;
    h->magic = magic;
    pthread_mutex_lock(&g_lock);
    h->next = g_handles;
    g_handles = h;
    pthread_mutex_unlock(&g_lock);
    return h;
}

static int free_handle(void *p, uint32_t magic)
{
    gt_handle *h;
    pthread_mutex_lock(&g_lock);
    h = find_handle(p, magic);
    if (!h) {
        pthread_mutex_unlock(&g_lock);
        return GT_ERR_HANDLE;
    }
    if (h->running) {           /* the running job frees it when ffmpeg has ended */
        h->free_pending = 1;
        h->stop_requested = 1;
        if (h->pid > 0)
            kill(h->pid, SIGKILL);
    } else {
        unlink_handle(h);
    }
    pthread_mutex_unlock(&g_lock);
    return GT_OK;
}

static int set_mode(void *p, uint32_t magic, int mode)
{
    gt_handle *h;
    if (mode < 0 || mode > 1)
        return GT_ERR_ARGUMENT;
    pthread_mutex_lock(&g_lock);
    h = find_handle(p, magic);
    if (h)
        h->mode = mode;
    pthread_mutex_unlock(&g_lock);
    return h ? GT_OK : GT_ERR_HANDLE;
}

static int set_aspect(void *p, uint32_t magic, int w, int hgt)
{
    gt_handle *h;
    if (w <= 0 || hgt <= 0)
        return GT_ERR_ARGUMENT;
    pthread_mutex_lock(&g_lock);
    h = find_handle(p, magic);
    if (h) {
        h->aspect_w = w;
        h->aspect_h = hgt;
    }
    pthread_mutex_unlock(&g_lock);
    return h ? GT_OK : GT_ERR_HANDLE;
}

static int stop_handle(void *p, uint32_t magic)
{
    gt_handle *h;
    pthread_mutex_lock(&g_lock);
    h = find_handle(p, magic);
    if (h && h->running) {
        h->stop_requested = 1;
        if (h->pid > 0)
            kill(h->pid, SIGKILL);
        gt_message("stop requested");
    }
    pthread_mutex_unlock(&g_lock);
    return h ? GT_OK : GT_ERR_HANDLE;
}

/* ---- argument lists --------------------------------------------------------------------- */

typedef struct {
    char **v;
    int n, cap, failed;
} arglist;

static void add(arglist *a, const char *fmt, ...) __attribute__((format(printf, 2, 3)));
static void add(arglist *a, const char *fmt, ...)
{
    va_list ap;
    char *s;
    if (a->failed)
        return;
    if (a->n + 2 > a->cap) {
        int cap = a->cap ? a->cap * 2 : 64;
        char **nv = realloc(a->v, (size_t)cap * sizeof *nv);
        if (!nv) {
            a->failed = 1;
            return;
        }
        a->v = nv;
        a->cap = cap;
    }
    va_start(ap, fmt);
    if (vasprintf(&s, fmt, ap) < 0) {
        a->failed = 1;
        s = NULL;
    }
    va_end(ap);
    if (!s)
        return;
    a->v[a->n++] = s;
    a->v[a->n] = NULL;
}

static void free_args(arglist *a)
{
    int i;
    for (i = 0; i < a->n; i++)
        free(a->v[i]);
    free(a->v);
}

static int mkdir_p(const char *dir)
{
    char buf[PATH_MAX];
    size_t i, n = strlen(dir);
    if (n == 0)
        return 0;
    if (n >= sizeof buf)
        return -1;
    memcpy(buf, dir, n + 1);
    for (i = 1; i <= n; i++) {
        if (buf[i] == '/' || buf[i] == 0) {
            char c = buf[i];
            buf[i] = 0;
            if (mkdir(buf, 0777) != 0 && errno != EEXIST)
                return -1;
            buf[i] = c;
        }
    }
    return 0;
}

/* ---- what to make ----------------------------------------------------------------------- */

typedef enum { K_VCD, K_SVCD, K_DVD, K_SPLIT_DVD, K_SPLIT_BD1080, K_SPLIT_BD4K } job_kind;

typedef struct {
    job_kind kind;
    const uint16_t *in, *out, *dir, *name;
    int input_index, standard, aspect;
    const int *ids;
    int nids;
    gt_progress_cb progress;
    gt_status_cb status;
} job;

typedef struct {
    const gt_stream *video;
    const gt_stream *audio[MAX_PICK];
    int naudio;
    const gt_stream *subs[MAX_PICK];
    int nsubs;
} picks;

static const gt_stream *by_index(const gt_probe *p, int index)
{
    int i;
    for (i = 0; i < p->count; i++)
        if (p->s[i].index == index && p->s[i].type != GT_OTHER)
            return &p->s[i];
    return NULL;
}

static int listed(const gt_stream **list, int n, const gt_stream *s)
{
    int i;
    for (i = 0; i < n; i++)
        if (list[i] == s)
            return 1;
    return 0;
}

static int pick_streams(const gt_probe *p, const job *j, int max_audio, picks *k)
{
    int i;
    memset(k, 0, sizeof *k);
    for (i = 0; j->ids && i < j->nids; i++) {
        const gt_stream *s = by_index(p, j->ids[i]);
        if (!s)
            continue;
        if (s->type == GT_VIDEO && !k->video)
            k->video = s;
        else if (s->type == GT_AUDIO && k->naudio < max_audio && !listed(k->audio, k->naudio, s))
            k->audio[k->naudio++] = s;
        else if (s->type == GT_SUBTITLE && k->nsubs < MAX_PICK && !listed(k->subs, k->nsubs, s))
            k->subs[k->nsubs++] = s;
    }
    for (i = 0; !k->video && j->input_index >= 0 && i < p->count; i++)
        if (p->s[i].type == GT_VIDEO && p->s[i].ord == j->input_index)
            k->video = &p->s[i];
    if (!k->video) {
        for (i = 0; i < p->count; i++) {
            const gt_stream *s = &p->s[i];
            if (s->type == GT_VIDEO &&
                (!k->video || (double)s->width * s->height > (double)k->video->width * k->video->height))
                k->video = s;
        }
    }
    if (k->naudio == 0 && max_audio > 0) {
        const gt_stream *best = NULL;
        for (i = 0; i < p->count; i++) {
            const gt_stream *s = &p->s[i];
            if (s->type != GT_AUDIO)
                continue;
            if (!best || s->channels > best->channels ||
                (s->channels == best->channels && s->sample_rate > best->sample_rate) ||
                (s->channels == best->channels && s->sample_rate == best->sample_rate &&
                 s->bit_rate > best->bit_rate))
                best = s;
        }
        if (best)
            k->audio[k->naudio++] = best;
    }
    return k->video ? GT_OK : GT_ERR_NO_VIDEO;
}

static int is_text_sub(const char *codec)
{
    static const char *text[] = {"subrip", "srt", "ass", "ssa", "mov_text", "webvtt", "text",
                                 "subviewer", "subviewer1", "microdvd", "jacosub", "realtext",
                                 "sami", "stl", "mpl2", "pjs", "vplayer", NULL};
    int i;
    for (i = 0; text[i]; i++)
        if (strcmp(codec, text[i]) == 0)
            return 1;
    return 0;
}

static int is_picture_sub(const char *codec)
{
    return strcmp(codec, "dvd_subtitle") == 0 || strcmp(codec, "hdmv_pgs_subtitle") == 0 ||
           strcmp(codec, "dvb_subtitle") == 0 || strcmp(codec, "xsub") == 0;
}

static int near(double a, double b, double tol)
{
    return fabs(a - b) < tol;
}

static int ntsc_rate(double f)
{
    return near(f, 29.97, 0.05) || near(f, 30, 0.05) || near(f, 59.94, 0.1) || near(f, 60, 0.1) ||
           near(f, 23.976, 0.02) || near(f, 24, 0.02);
}

static int even(double x)
{
    int v = (int)(x / 2.0 + 0.5) * 2;
    return v < 2 ? 2 : v;
}

typedef struct {
    int W, H;           /* coded frame */
    int dar_n, dar_d;   /* display aspect of the frame */
    double box;         /* aspect of the picture area inside the frame */
    int fps_n, fps_d;
    const char *pix;
} vtarget;

/* scale (and crop) the source into the picture area, pad to the frame, fix rate and aspect */
static void picture_chain(char *out, size_t n, const gt_stream *v, const vtarget *t, int crop)
{
    double sar = v->sar > 0 ? v->sar : 1.0;
    double sw = v->width * sar, sh = v->height;
    double fw = t->H * (double)t->dar_n / t->dar_d;   /* frame width in square pixels */
    double bw = t->H * t->box, bh = t->H, xs = t->W / fw, s;
    int w, h, boxw, boxh;
    if (bw > fw) {
        bw = fw;
        bh = fw / t->box;
    }
    s = crop ? fmax(bw / sw, bh / sh) : fmin(bw / sw, bh / sh);
    boxw = even(bw * xs);
    boxh = even(bh);
    if (boxw > t->W)
        boxw = t->W;
    if (boxh > t->H)
        boxh = t->H;
    w = even(sw * s * xs);
    h = even(sh * s);
    if (crop) {
        if (w < boxw) w = boxw;
        if (h < boxh) h = boxh;
        snprintf(out, n, "scale=%d:%d,setsar=1,crop=%d:%d,pad=%d:%d:-1:-1:black,"
                 "fps=%d/%d,format=%s,setdar=%d/%d",
                 w, h, boxw, boxh, t->W, t->H, t->fps_n, t->fps_d, t->pix, t->dar_n, t->dar_d);
    } else {
        if (w > boxw) w = boxw;
        if (h > boxh) h = boxh;
        snprintf(out, n, "scale=%d:%d,setsar=1,pad=%d:%d:-1:-1:black,"
                 "fps=%d/%d,format=%s,setdar=%d/%d",
                 w, h, t->W, t->H, t->fps_n, t->fps_d, t->pix, t->dar_n, t->dar_d);
    }
}

/* ---- progress --------------------------------------------------------------------------- */

typedef struct {
    gt_handle *h;
    gt_progress_cb progress;
    double total_s;
    int64_t cur_ms;
    int ended;
} run_ctx;

static void on_progress_line(void *vc, char *line)
{
    run_ctx *c = vc;
    if (strncmp(line, "out_time_us=", 12) == 0 || strncmp(line, "out_time_ms=", 12) == 0) {
        if (line[12] >= '0' && line[12] <= '9')
            c->cur_ms = strtoll(line + 12, NULL, 10) / 1000;   /* both are microseconds */
    } else if (strncmp(line, "progress=", 9) == 0) {
        int64_t total_ms = (int64_t)(c->total_s * 1000.0);
        int pct = 0;
        if (strcmp(line + 9, "end") == 0)
            c->ended = 1;
        if (total_ms > 0) {
            pct = (int)(c->cur_ms * 100 / total_ms);
            if (pct > 99) pct = 99;          /* 100 is sent once ffmpeg has ended well */
            if (pct < 0) pct = 0;
        }
        if (c->progress && !c->ended)
            c->progress(pct, c->cur_ms, total_ms);
    }
}

static void on_message_line(void *vc, char *line)
{
    (void)vc;
    gt_message_line(line);
}

static void on_started(void *vc, pid_t pid)
{
    run_ctx *c = vc;
    pthread_mutex_lock(&g_lock);
    c->h->pid = pid;
    if (pid > 0 && c->h->stop_requested)
        kill(pid, SIGKILL);
    pthread_mutex_unlock(&g_lock);
}

/* ---- building the ffmpeg command -------------------------------------------------------- */

static const char *copy_ext(job_kind kind, const gt_stream *a)
{
    if (a->sample_rate != 48000)
        return NULL;
    if (strcmp(a->codec, "ac3") == 0)
        return "ac3";
    if (kind == K_SPLIT_DVD)
        return strcmp(a->codec, "mp2") == 0 ? "mp2" : NULL;
    if (strcmp(a->codec, "eac3") == 0)
        return "eac3";
    if (strcmp(a->codec, "dts") == 0)
        return "dts";
    if (strcmp(a->codec, "truehd") == 0)
        return "thd";
    return NULL;
}

static const char *muxer_for_ext(const char *ext)
{
    return strcmp(ext, "thd") == 0 ? "truehd" : ext;
}

/* The subtitle drawn into the picture: a (S)VCD draws the first chosen one, a DVD the first text
 * one when no picture subtitle is chosen (those go along as subtitle streams, counted in
 * *dvd_subs). */
static const gt_stream *burn_sub(const job *j, const picks *k, int *dvd_subs)
{
    int i;
    *dvd_subs = 0;
    if (j->kind == K_VCD || j->kind == K_SVCD)
        return k->nsubs > 0 ? k->subs[0] : NULL;
    if (j->kind != K_DVD)
        return NULL;
    for (i = 0; i < k->nsubs; i++)
        if (is_picture_sub(k->subs[i]->codec))
            (*dvd_subs)++;
    for (i = 0; i < k->nsubs && *dvd_subs == 0; i++)
        if (is_text_sub(k->subs[i]->codec))
            return k->subs[i];
    return NULL;
}

/* Adds everything after the global options; returns GT_OK or an error code. */
static int build(arglist *a, const job *j, const picks *k, int mode,
                 int aspect_w, int aspect_h, const char *out_file, const char *out_dir,
                 const char *out_name, const char *sub_link)
{
    const gt_stream *v = k->video;
    vtarget t;
    int pal, crop = (mode == 1), i, n;
    double src_dar = v->height > 0 ? v->width * (v->sar > 0 ? v->sar : 1.0) / v->height : 4.0 / 3.0;
    char chain[512], graph[1024];
    int dvd_subs;
    const gt_stream *burn = burn_sub(j, k, &dvd_subs);

    memset(&t, 0, sizeof t);
    pal = j->standard == 1 ? 1 : j->standard == 2 ? 0 : !ntsc_rate(v->fps);
    if (j->aspect == 1)
        t.box = 4.0 / 3.0;
    else if (j->aspect == 2)
        t.box = 16.0 / 9.0;
    else if (aspect_w > 0 && aspect_h > 0)
        t.box = (double)aspect_w / aspect_h;
    else if (j->kind == K_SPLIT_BD1080 || j->kind == K_SPLIT_BD4K)
        t.box = 16.0 / 9.0;
    else
        t.box = src_dar >= 1.55 ? 16.0 / 9.0 : 4.0 / 3.0;
    t.fps_n = pal ? 25 : 30000;
    t.fps_d = pal ? 1 : 1001;
    t.pix = "yuv420p";
    t.dar_n = t.box >= 1.55 ? 16 : 4;
    t.dar_d = t.box >= 1.55 ? 9 : 3;
    switch (j->kind) {
    case K_VCD:
        t.W = 352; t.H = pal ? 288 : 240; t.dar_n = 4; t.dar_d = 3;
        break;
    case K_SVCD:
        t.W = 480; t.H = pal ? 576 : 480;
        break;
    case K_DVD:
    case K_SPLIT_DVD:
        t.W = 720; t.H = pal ? 576 : 480;
        break;
    case K_SPLIT_BD1080:
        t.W = 1920; t.H = 1080; t.dar_n = 16; t.dar_d = 9;
        break;
    case K_SPLIT_BD4K:
        t.W = 3840; t.H = 2160; t.dar_n = 16; t.dar_d = 9; t.pix = "yuv420p10le";
        break;
    }

    if (burn && !is_text_sub(burn->codec) && !is_picture_sub(burn->codec)) {
        gt_message("subtitle stream %d (%s) cannot be drawn; left out", burn->index, burn->codec);
        burn = NULL;
    }
    if (burn && is_text_sub(burn->codec) && !sub_link) {
        gt_message("subtitle stream %d left out: no temporary link to the input", burn->index);
        burn = NULL;
    }

    picture_chain(chain, sizeof chain, v, &t, crop);
    if (burn && is_text_sub(burn->codec))
        snprintf(graph, sizeof graph, "[0:%d]subtitles=filename=%s:si=%d,%s[v]", v->index, sub_link,
                 burn->ord, chain);
    else if (burn)
        snprintf(graph, sizeof graph, "[0:%d][0:%d]overlay=x=(W-w)/2:y=(H-h)/2,%s[v]", v->index,
                 burn->index, chain);
    else
        snprintf(graph, sizeof graph, "[0:%d]%s[v]", v->index, chain);
    add(a, "-filter_complex");
    add(a, "%s", graph);

    if (j->kind == K_VCD || j->kind == K_SVCD || j->kind == K_DVD) {
        static const char *target[3] = {"vcd", "svcd", "dvd"};
        add(a, "-map");
        add(a, "[v]");
        for (i = 0; i < k->naudio; i++) {
            add(a, "-map");
            add(a, "0:%d", k->audio[i]->index);
        }
        if (dvd_subs) {
            for (i = 0; i < k->nsubs; i++)
                if (is_picture_sub(k->subs[i]->codec)) {
                    add(a, "-map");
                    add(a, "0:%d", k->subs[i]->index);
                }
            add(a, "-c:s");
            add(a, "dvdsub");
        }
        add(a, "-target");
        add(a, "%s-%s", pal ? "pal" : "ntsc", target[j->kind]);
        add(a, "-max_muxing_queue_size");
        add(a, "4096");
        add(a, "file:%s", out_file);
        return a->failed ? GT_ERR_MEMORY : GT_OK;
    }

    /* splits: one output file per stream */
    add(a, "-map");
    add(a, "[v]");
    if (j->kind == K_SPLIT_DVD) {
        add(a, "-c:v"); add(a, "mpeg2video");
        add(a, "-b:v"); add(a, "6000k");
        add(a, "-maxrate"); add(a, "9000k");
        add(a, "-minrate"); add(a, "0");
        add(a, "-bufsize"); add(a, "1835008");
        add(a, "-g"); add(a, "%d", pal ? 15 : 18);
        add(a, "-bf"); add(a, "2");
        add(a, "-f"); add(a, "mpeg2video");
        add(a, "file:%s/%s.m2v", out_dir, out_name);
    } else if (j->kind == K_SPLIT_BD1080) {
        add(a, "-c:v"); add(a, "libx264");
        add(a, "-preset"); add(a, "veryfast");
        add(a, "-profile:v"); add(a, "high");
        add(a, "-level:v"); add(a, "4.1");
        add(a, "-crf"); add(a, "20");
        add(a, "-maxrate"); add(a, "30M");
        add(a, "-bufsize"); add(a, "30M");
        add(a, "-g"); add(a, "%d", pal ? 25 : 30);
        add(a, "-x264-params"); add(a, "bluray-compat=1");
        add(a, "-f"); add(a, "h264");
        add(a, "file:%s/%s.264", out_dir, out_name);
    } else {
        add(a, "-c:v"); add(a, "libx265");
        add(a, "-preset"); add(a, "ultrafast");
        add(a, "-crf"); add(a, "24");
        add(a, "-g"); add(a, "%d", pal ? 25 : 30);
        add(a, "-x265-params"); add(a, "log-level=error");
        add(a, "-f"); add(a, "hevc");
        add(a, "file:%s/%s.265", out_dir, out_name);
    }
    for (i = 0; i < k->naudio; i++) {
        const gt_stream *s = k->audio[i];
        const char *ext = copy_ext(j->kind, s);
        add(a, "-map");
        add(a, "0:%d", s->index);
        if (ext) {
            add(a, "-c:a"); add(a, "copy");
        } else {
            ext = "ac3";
            add(a, "-c:a"); add(a, "ac3");
            add(a, "-ar"); add(a, "48000");
            add(a, "-b:a"); add(a, "%s", s->channels > 2 ? (j->kind == K_SPLIT_DVD ? "448k" : "640k") : "192k");
            if (s->channels > 6) {
                add(a, "-ac"); add(a, "6");
            }
        }
        add(a, "-f"); add(a, "%s", muxer_for_ext(ext));
        add(a, "file:%s/%s_a%d.%s", out_dir, out_name, i + 1, ext);
    }
    for (i = 0, n = 0; i < k->nsubs; i++) {
        const gt_stream *s = k->subs[i];
        const char *codec, *fmt, *ext;
        if (is_text_sub(s->codec)) {
            codec = "srt"; fmt = "srt"; ext = "srt";
        } else if (strcmp(s->codec, "hdmv_pgs_subtitle") == 0) {
            codec = "copy"; fmt = "sup"; ext = "sup";
        } else if (is_picture_sub(s->codec)) {
            codec = "copy"; fmt = "matroska"; ext = "mks";
        } else {
            gt_message("subtitle stream %d (%s) cannot be written; left out", s->index, s->codec);
            continue;
        }
        n++;
        add(a, "-map"); add(a, "0:%d", s->index);
        add(a, "-c:s"); add(a, "%s", codec);
        add(a, "-f"); add(a, "%s", fmt);
        add(a, "file:%s/%s_s%d.%s", out_dir, out_name, n, ext);
    }
    return a->failed ? GT_ERR_MEMORY : GT_OK;
}

/* ---- one job ---------------------------------------------------------------------------- */

static char *dir_of(const char *path)
{
    char *d = strdup(path), *slash;
    if (!d)
        return NULL;
    slash = strrchr(d, '/');
    if (!slash)
        strcpy(d, ".");
    else if (slash == d)
        d[1] = 0;
    else
        *slash = 0;
    return d;
}

static char *stem_of(const char *path)
{
    const char *b = strrchr(path, '/');
    char *s = strdup(b ? b + 1 : path), *dot;
    if (s && (dot = strrchr(s, '.')) && dot != s)
        *dot = 0;
    return s;
}

static int run_job(void *handle, const job *j)
{
    gt_handle *h;
    int mode = 0, aw = 0, ah = 0, rc, max_audio, i, r, stopped;
    char *in = NULL, *out_file = NULL, *out_dir = NULL, *out_name = NULL;
    char tmpdir[64] = "", link_path[96] = "", *real = NULL;
    gt_probe p = {0, NULL, 0};
    picks k;
    arglist a = {NULL, 0, 0, 0};
    run_ctx c;
    int need_link = 0;

    pthread_mutex_lock(&g_lock);
    h = find_handle(handle, j->kind <= K_DVD ? MAGIC_CONVERTER : MAGIC_SPLITTER);
    if (!h)
        rc = GT_ERR_HANDLE;
    else if (h->running)
        rc = GT_ERR_BUSY;
    else {
        rc = GT_OK;
        h->running = 1;
        h->stop_requested = 0;
        h->pid = 0;
        mode = h->mode;
        aw = h->aspect_w;
        ah = h->aspect_h;
    }
    pthread_mutex_unlock(&g_lock);
    if (rc != GT_OK) {
        if (j->status)
            j->status(rc);
        return rc;
    }

    in = gt_path(j->in);
    if (j->kind <= K_DVD) {
        out_file = gt_path(j->out);
        if (!out_file || !*out_file)
            rc = GT_ERR_ARGUMENT;
        else if ((out_dir = dir_of(out_file)) == NULL || mkdir_p(out_dir) != 0)
            rc = GT_ERR_OUTPUT;
    } else {
        out_dir = gt_path(j->dir);
        out_name = gt_path(j->name);
        if (!out_dir || !*out_dir)
            rc = GT_ERR_ARGUMENT;
        else {
            size_t n = strlen(out_dir);
            while (n > 1 && out_dir[n - 1] == '/')
                out_dir[--n] = 0;
            if (mkdir_p(out_dir) != 0)
                rc = GT_ERR_OUTPUT;
        }
        if (rc == GT_OK && (!out_name || !*out_name) && in) {
            free(out_name);
            out_name = stem_of(in);
        }
    }
    if (rc == GT_OK && (!in || !*in))
        rc = GT_ERR_ARGUMENT;
    if (rc == GT_OK)
        rc = gt_probe_file(in, &p);
    max_audio = j->kind == K_VCD ? 1 : j->kind == K_SVCD ? 2 : j->kind == K_DVD || j->kind == K_SPLIT_DVD ? 8 : MAX_PICK;
    if (rc == GT_OK)
        rc = pick_streams(&p, j, max_audio, &k);

    /* a text subtitle drawn into the picture is read through a link with a plain name, so the
     * input's own name needs no escaping inside the filter graph */
    if (rc == GT_OK) {
        int dvd_subs;
        const gt_stream *burn = burn_sub(j, &k, &dvd_subs);
        need_link = burn && is_text_sub(burn->codec);
    }
    if (need_link) {
        const char *tmp = getenv("TMPDIR");
        snprintf(tmpdir, sizeof tmpdir, "%s/gtve.XXXXXX", tmp && *tmp && strlen(tmp) < 40 ? tmp : "/tmp");
        real = realpath(in, NULL);
        if (real && mkdtemp(tmpdir)) {
            snprintf(link_path, sizeof link_path, "%s/input", tmpdir);
            if (symlink(real, link_path) != 0)
                link_path[0] = 0;
        } else {
            tmpdir[0] = 0;
        }
    }

    if (rc == GT_OK) {
        add(&a, "ffmpeg");
        add(&a, "-nostdin");
        add(&a, "-hide_banner");
        add(&a, "-nostats");
        add(&a, "-y");
        add(&a, "-progress");
        add(&a, "pipe:1");
        add(&a, "-i");
        add(&a, "file:%s", in);
        rc = build(&a, j, &k, mode, aw, ah, out_file, out_dir, out_name,
                   link_path[0] ? link_path : NULL);
    }

    memset(&c, 0, sizeof c);
    if (rc == GT_OK) {
        char line[4096];
        size_t used = 0;
        line[0] = 0;
        for (i = 0; i < a.n && used + 1 < sizeof line; i++)
            used += (size_t)snprintf(line + used, sizeof line - used, i ? " %s" : "%s", a.v[i]);
        gt_message_line(line);

        c.h = h;
        c.progress = j->progress;
        c.total_s = p.duration;
        if (c.progress)
            c.progress(0, 0, (int64_t)(p.duration * 1000.0));
        r = gt_run(a.v, on_progress_line, on_message_line, &c, on_started);
        if (r == -1)
            rc = GT_ERR_SPAWN;
        else if (r == 0 || (r == -2 && c.ended))
            rc = GT_OK;
        else
            rc = GT_ERR_FFMPEG;
    }

    if (link_path[0])
        unlink(link_path);
    if (tmpdir[0])
        rmdir(tmpdir);
    free(real);

    pthread_mutex_lock(&g_lock);
    stopped = h->stop_requested;
    h->pid = 0;
    h->running = 0;
    if (h->free_pending)
        unlink_handle(h);
    pthread_mutex_unlock(&g_lock);
    if (stopped)
        rc = GT_ERR_STOPPED;

    if (rc == GT_OK && j->progress) {
        int64_t total_ms = (int64_t)(p.duration * 1000.0);
        j->progress(100, total_ms, total_ms);
    }
    if (rc != GT_OK)
        gt_message("job ended with error %d", rc);
    if (j->status)
        j->status(rc);

    free_args(&a);
    gt_probe_free(&p);
    free(in);
    free(out_file);
    free(out_dir);
    free(out_name);
    return rc;
}

/* ---- exported: converter ---------------------------------------------------------------- */

GTAPI void *NewVideoConverterInstance(void)
{
    return new_handle(MAGIC_CONVERTER);
}

GTAPI int FreeVideoConverterInstance(void *handle)
{
    return free_handle(handle, MAGIC_CONVERTER);
}

GTAPI int SetVideoConverterTransformMode(void *handle, int mode)
{
    return set_mode(handle, MAGIC_CONVERTER, mode);
}

GTAPI int SetVideoConverterAspectRadio(void *handle, int width, int height)
{
    return set_aspect(handle, MAGIC_CONVERTER, width, height);
}

static int start_job(job_kind kind, void *handle, const uint16_t *inputPath, int inputIndex,
                     const uint16_t *outputPath, const uint16_t *outputDirectory,
                     const uint16_t *outputName, int videoStandard, int aspectMode,
                     const int *streamIndices, int streamCount, gt_progress_cb progress,
                     gt_status_cb status)
{
    job j;
    memset(&j, 0, sizeof j);
    j.kind = kind;
    j.in = inputPath;
    j.out = outputPath;
    j.dir = outputDirectory;
    j.name = outputName;
    j.input_index = inputIndex;
    j.standard = videoStandard;
    j.aspect = aspectMode;
    j.ids = streamIndices;
    j.nids = streamCount;
    j.progress = progress;
    j.status = status;
    return run_job(handle, &j);
}

GTAPI int StartConvertToVCDMpeg(void *handle, const uint16_t *inputPath, int inputIndex,
                                const uint16_t *outputPath, const int *streamIndices,
                                int streamCount, gt_progress_cb progress, gt_status_cb status)
{
    return start_job(K_VCD, handle, inputPath, inputIndex, outputPath, NULL, NULL, 0, 0,
                     streamIndices, streamCount, progress, status);
}

GTAPI int StopConvertToVCDMpeg(void *handle)
{
    return stop_handle(handle, MAGIC_CONVERTER);
}

GTAPI int StartConvertToSVCDMpeg(void *handle, const uint16_t *inputPath, int inputIndex,
                                 const uint16_t *outputPath, const int *streamIndices,
                                 int streamCount, gt_progress_cb progress, gt_status_cb status)
{
    return start_job(K_SVCD, handle, inputPath, inputIndex, outputPath, NULL, NULL, 0, 0,
                     streamIndices, streamCount, progress, status);
}

GTAPI int StopConvertToSVCDMpeg(void *handle)
{
    return stop_handle(handle, MAGIC_CONVERTER);
}

GTAPI int StartConvertToDVDMpeg(void *handle, const uint16_t *inputPath, int inputIndex,
                                const uint16_t *outputPath, int videoStandard, int aspectMode,
                                const int *streamIndices, int streamCount, gt_progress_cb progress,
                                gt_status_cb status)
{
    return start_job(K_DVD, handle, inputPath, inputIndex, outputPath, NULL, NULL, videoStandard,
                     aspectMode, streamIndices, streamCount, progress, status);
}

GTAPI int StopConvertToDVDMpeg(void *handle)
{
    return stop_handle(handle, MAGIC_CONVERTER);
}

/* ---- exported: splitter ----------------------------------------------------------------- */

GTAPI void *NewVideoSpliterInstance(void)
{
    return new_handle(MAGIC_SPLITTER);
}

GTAPI int FreeVideoSpliterInstance(void *handle)
{
    return free_handle(handle, MAGIC_SPLITTER);
}

GTAPI int SetVideoSpliterTransformMode(void *handle, int mode)
{
    return set_mode(handle, MAGIC_SPLITTER, mode);
}

GTAPI int SetVideoSpliterAspectRadio(void *handle, int width, int height)
{
    return set_aspect(handle, MAGIC_SPLITTER, width, height);
}

GTAPI int StartSplitToDVDStream(void *handle, const uint16_t *inputPath, int inputIndex,
                                const uint16_t *outputDirectory, const uint16_t *outputName,
                                int videoStandard, int aspectMode, const int *streamIndices,
                                int streamCount, gt_progress_cb progress, gt_status_cb status)
{
    return start_job(K_SPLIT_DVD, handle, inputPath, inputIndex, NULL, outputDirectory, outputName,
                     videoStandard, aspectMode, streamIndices, streamCount, progress, status);
}

GTAPI int StopSplitToDVDStream(void *handle)
{
    return stop_handle(handle, MAGIC_SPLITTER);
}

/* The Blu-ray entry points take no input stream index: the video is the listed or largest one. */
GTAPI int StartSplitToBD1080PStream(void *handle, const uint16_t *inputPath,
                                    const uint16_t *outputDirectory, const uint16_t *outputName,
                                    int videoStandard, int aspectMode, const int *streamIndices,
                                    int streamCount, gt_progress_cb progress, gt_status_cb status)
{
    return start_job(K_SPLIT_BD1080, handle, inputPath, -1, NULL, outputDirectory, outputName,
                     videoStandard, aspectMode, streamIndices, streamCount, progress, status);
}

GTAPI int StopSplitToBD1080PStream(void *handle)
{
    return stop_handle(handle, MAGIC_SPLITTER);
}

GTAPI int StartSplitToBD4KStream(void *handle, const uint16_t *inputPath,
                                 const uint16_t *outputDirectory, const uint16_t *outputName,
                                 int videoStandard, int aspectMode, const int *streamIndices,
                                 int streamCount, gt_progress_cb progress, gt_status_cb status)
{
    return start_job(K_SPLIT_BD4K, handle, inputPath, -1, NULL, outputDirectory, outputName,
                     videoStandard, aspectMode, streamIndices, streamCount, progress, status);
}

GTAPI int StopSplitToBD4KStream(void *handle)
{
    return stop_handle(handle, MAGIC_SPLITTER);
}
