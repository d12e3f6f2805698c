/*
 * Stand-in for the native video editor library GTVideoEditorDll_x64 (not served, and none exists
 * for this machine). Written from the program's DllImport declarations in
 * src/App/Burning/VideoEditor.cs; the work is done by Debian's ffprobe and ffmpeg.
 *
 * This file: UTF-16 strings, running a helper process, reading a file with ffprobe, and the
 * exported RegisterGT, SetCallbackOnMessage, GetStreamCount, GetDuration and GetStreamInfo.
 */
#define _GNU_SOURCE
#include "gtve.h"

#include <errno.h>
#include <fcntl.h>
#include <poll.h>
#include <signal.h>
#include <spawn.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/wait.h>
#include <unistd.h>

extern char **environ;

/* ---- strings ---------------------------------------------------------------------------- */

/* Paths the program builds Windows-style ("dir\name") name the same place with '/' here. */
char *gt_path(const uint16_t *s)
{
    char *p = gt_utf8(s), *q;
    if (p)
        for (q = p; *q; q++)
            if (*q == '\\')
                *q = '/';
    return p;
}

static uint16_t *utf16_from_utf8(const char *s)
{
    size_t n = strlen(s), i = 0, o = 0;
    const unsigned char *u = (const unsigned char *)s;
    uint16_t *r = malloc((n + 1) * sizeof(uint16_t));
    if (!r)
        return NULL;
    while (i < n) {
        uint32_t c = u[i];
        int extra = c < 0x80 ? 0 : (c & 0xE0) == 0xC0 ? 1 : (c & 0xF0) == 0xE0 ? 2 : (c & 0xF8) == 0xF0 ? 3 : -1;
        int k;
        if (extra < 0 || i + extra >= n) {
            r[o++] = 0xFFFD;
            i++;
            continue;
        }
        if (extra)
            c &= 0x3F >> extra;
        for (k = 1; k <= extra; k++) {
            if ((u[i + k] & 0xC0) != 0x80)
                break;
            c = (c << 6) | (u[i + k] & 0x3F);
        }
        if (k <= extra) {
            r[o++] = 0xFFFD;
            i++;
            continue;
        }
        i += extra + 1;
        if (c >= 0x10000) {
            c -= 0x10000;
            r[o++] = (uint16_t)(0xD800 + (c >> 10));
            r[o++] = (uint16_t)(0xDC00 + (c & 0x3FF));
        } else {
            r[o++] = (uint16_t)c;
        }
    }
    r[o] = 0;
    return r;
}

/* ---- messages --------------------------------------------------------------------------- */

static gt_message_cb g_message_cb;

void gt_message_line(const char *line)
{
    gt_message_cb cb = __atomic_load_n(&g_message_cb, __ATOMIC_ACQUIRE);
    uint16_t *w;
    if (!cb || !line)
        return;
    w = utf16_from_utf8(line);
    if (w) {
        cb(w);
        free(w);
    }
}

void gt_message(const char *fmt, ...)
{
    char buf[2048];
    va_list ap;
    va_start(ap, fmt);
    vsnprintf(buf, sizeof buf, fmt, ap);
    va_end(ap);
    gt_message_line(buf);
}

/* ---- running ffprobe / ffmpeg ----------------------------------------------------------- */

typedef struct {
    char buf[8192];
    size_t len;
} linebuf;

static void feed(linebuf *lb, const char *data, size_t n, gt_line_fn fn, void *ctx)
{
    size_t i;
    for (i = 0; i < n; i++) {
        char c = data[i];
        if (c == '\n' || c == '\r' || lb->len == sizeof lb->buf - 1) {
            if (lb->len) {
                lb->buf[lb->len] = 0;
                if (fn)
                    fn(ctx, lb->buf);
            }
            lb->len = 0;
            if (c == '\n' || c == '\r')
                continue;
        }
        lb->buf[lb->len++] = c;
    }
}

int gt_run(char *const argv[], gt_line_fn out_fn, gt_line_fn err_fn, void *ctx,
           void (*started)(void *ctx, pid_t pid))
{
    int out[2], err[2], rc, status, open_fds = 2;
    pid_t pid;
    posix_spawn_file_actions_t fa;
    posix_spawnattr_t attr;
    sigset_t none, def;
    linebuf *lbo, *lbe;
    struct pollfd pf[2];

    if (pipe2(out, O_CLOEXEC) != 0)
        return -1;
    if (pipe2(err, O_CLOEXEC) != 0) {
        close(out[0]);
        close(out[1]);
        return -1;
    }
    posix_spawn_file_actions_init(&fa);
    posix_spawn_file_actions_addopen(&fa, 0, "/dev/null", O_RDONLY, 0);
    posix_spawn_file_actions_adddup2(&fa, out[1], 1);
    posix_spawn_file_actions_adddup2(&fa, err[1], 2);
    /* The host (Mono) blocks and ignores signals of its own: give the helper plain defaults. */
    posix_spawnattr_init(&attr);
    sigemptyset(&none);
    sigemptyset(&def);
    sigaddset(&def, SIGPIPE);
    sigaddset(&def, SIGINT);
    sigaddset(&def, SIGTERM);
    sigaddset(&def, SIGCHLD);
    posix_spawnattr_setsigmask(&attr, &none);
    posix_spawnattr_setsigdefault(&attr, &def);
    posix_spawnattr_setflags(&attr, POSIX_SPAWN_SETSIGMASK | POSIX_SPAWN_SETSIGDEF);
    rc = posix_spawnp(&pid, argv[0], &fa, &attr, argv, environ);
    posix_spawn_file_actions_destroy(&fa);
    posix_spawnattr_destroy(&attr);
    close(out[1]);
    close(err[1]);
    if (rc != 0) {
        close(out[0]);
        close(err[0]);
        gt_message("%s could not be started: %s", argv[0], strerror(rc));
        return -1;
    }
    if (started)
        started(ctx, pid);

    lbo = calloc(1, sizeof *lbo);
    lbe = calloc(1, sizeof *lbe);
    pf[0].fd = out[0];
    pf[1].fd = err[0];
    pf[0].events = pf[1].events = POLLIN;
    while (open_fds > 0) {
        int i;
        if (poll(pf, 2, -1) < 0) {
            if (errno == EINTR)
                continue;
            break;
        }
        for (i = 0; i < 2; i++) {
            char chunk[4096];
            ssize_t n;
            if (pf[i].fd < 0 || !(pf[i].revents & (POLLIN | POLLHUP | POLLERR)))
                continue;
            n = read(pf[i].fd, chunk, sizeof chunk);
            if (n < 0 && errno == EINTR)
                continue;
            if (n <= 0) {
                close(pf[i].fd);
                pf[i].fd = -1;
                open_fds--;
                continue;
            }
            if (lbo && lbe)
                feed(i == 0 ? lbo : lbe, chunk, (size_t)n, i == 0 ? out_fn : err_fn, ctx);
        }
    }
    if (lbo && lbe) {
        feed(lbo, "\n", 1, out_fn, ctx);
        feed(lbe, "\n", 1, err_fn, ctx);
    }
    free(lbo);
    free(lbe);
    if (pf[0].fd >= 0)
        close(pf[0].fd);
    if (pf[1].fd >= 0)
        close(pf[1].fd);

    /* wait without reaping first, so started(ctx, 0) can forget the pid before it may be reused */
    {
        siginfo_t si;
        while (waitid(P_PID, (id_t)pid, &si, WEXITED | WNOWAIT) < 0 && errno == EINTR)
            ;
    }
    if (started)
        started(ctx, 0);
    while ((rc = waitpid(pid, &status, 0)) < 0 && errno == EINTR)
        ;
    if (rc < 0)
        return -2;
    if (WIFEXITED(status))
        return WEXITSTATUS(status);
    if (WIFSIGNALED(status))
        return 128 + WTERMSIG(status);
    return 255;
}

/* ---- ffprobe ---------------------------------------------------------------------------- */

typedef struct {
    gt_probe *p;
    int in_stream, in_format, failed;
} probe_ctx;

static double ratio(const char *v, char sep)
{
    const char *s = strchr(v, sep);
    double a = atof(v), b;
    if (!s)
        return a;
    b = atof(s + 1);
    return b > 0 ? a / b : 0;
}

static double hms(const char *v)   /* "00:01:02.500000000" -> seconds */
{
    int h = 0, m = 0;
    double s = 0;
    if (sscanf(v, "%d:%d:%lf", &h, &m, &s) == 3)
        return h * 3600.0 + m * 60.0 + s;
    return atof(v);
}

/* key matches name, or name followed by a "-lang" suffix as Matroska statistics tags carry */
static int tag_is(const char *key, const char *name)
{
    size_t n = strlen(name);
    return strncasecmp(key, name, n) == 0 && (key[n] == 0 || key[n] == '-');
}

static void probe_line(void *vctx, char *line)
{
    probe_ctx *c = vctx;
    gt_probe *p = c->p;
    gt_stream *s;
    char *eq, *k, *v;

    if (strcmp(line, "[STREAM]") == 0) {
        gt_stream *ns = realloc(p->s, (size_t)(p->count + 1) * sizeof *ns);
        if (!ns) {
            c->failed = 1;
            return;
        }
        p->s = ns;
        memset(&p->s[p->count], 0, sizeof *ns);
        p->s[p->count].index = -1;
        p->count++;
        c->in_stream = 1;
        return;
    }
    if (strcmp(line, "[/STREAM]") == 0) {
        c->in_stream = 0;
        return;
    }
    if (strcmp(line, "[FORMAT]") == 0) {
        c->in_format = 1;
        return;
    }
    if (strcmp(line, "[/FORMAT]") == 0) {
        c->in_format = 0;
        return;
    }
    eq = strchr(line, '=');
    if (!eq)
        return;
    *eq = 0;
    k = line;
    v = eq + 1;
    if (c->in_format) {
        if (strcmp(k, "duration") == 0 && strcmp(v, "N/A") != 0)
            p->duration = atof(v);
        return;
    }
    if (!c->in_stream || p->count == 0)
        return;
    s = &p->s[p->count - 1];
    if (strcmp(v, "N/A") == 0)
        return;
    if (strcmp(k, "index") == 0)
        s->index = atoi(v);
    else if (strcmp(k, "codec_type") == 0)
        s->type = strcmp(v, "video") == 0 ? GT_VIDEO : strcmp(v, "audio") == 0 ? GT_AUDIO
                : strcmp(v, "subtitle") == 0 ? GT_SUBTITLE : GT_OTHER;
    else if (strcmp(k, "codec_name") == 0)
        snprintf(s->codec, sizeof s->codec, "%s", v);
    else if (strcmp(k, "width") == 0)
        s->width = atoi(v);
    else if (strcmp(k, "height") == 0)
        s->height = atoi(v);
    else if (strcmp(k, "sample_aspect_ratio") == 0)
        s->sar = ratio(v, ':');
    else if (strcmp(k, "avg_frame_rate") == 0) {
        double f = ratio(v, '/');
        if (f > 0)
            s->fps = f;
    } else if (strcmp(k, "r_frame_rate") == 0) {
        double f = ratio(v, '/');
        if (f > 0 && s->fps <= 0)
            s->fps = f;
    } else if (strcmp(k, "bit_rate") == 0)
        s->bit_rate = atof(v);
    else if (strcmp(k, "channels") == 0)
        s->channels = atoi(v);
    else if (strcmp(k, "sample_rate") == 0)
        s->sample_rate = atoi(v);
    else if (strcmp(k, "duration") == 0)
        s->duration = atof(v);
    else if (strcmp(k, "DISPOSITION:attached_pic") == 0)
        s->attached_pic = atoi(v);
    else if (strncmp(k, "TAG:", 4) == 0) {
        k += 4;
        if (strcasecmp(k, "language") == 0)
            snprintf(s->lang, sizeof s->lang, "%s", v);
        else if (tag_is(k, "NUMBER_OF_BYTES"))
            s->tag_bytes = atof(v);
        else if (tag_is(k, "BPS") && s->bit_rate <= 0)
            s->bit_rate = atof(v);
        else if (tag_is(k, "DURATION") && s->duration <= 0)
            s->duration = hms(v);
    }
}

static void drop_line(void *ctx, char *line)
{
    (void)ctx;
    gt_message("ffprobe: %s", line);
}

int gt_probe_file(const char *path, gt_probe *p)
{
    probe_ctx c;
    char *input;
    int rc, i, ords[4] = {0, 0, 0, 0};
    char *argv[] = {
        "ffprobe", "-v", "error", "-show_entries",
        "format=duration:stream=index,codec_type,codec_name,width,height,sample_aspect_ratio,"
        "avg_frame_rate,r_frame_rate,bit_rate,channels,sample_rate,duration:"
        "stream_tags:stream_disposition=attached_pic",
        "-of", "default", "-i", NULL, NULL
    };

    memset(p, 0, sizeof *p);
    if (!path || !*path)
        return GT_ERR_ARGUMENT;
    if (access(path, R_OK) != 0) {
        gt_message("cannot read %s: %s", path, strerror(errno));
        return GT_ERR_OPEN;
    }
    if (asprintf(&input, "file:%s", path) < 0)
        return GT_ERR_MEMORY;
    argv[8] = input;
    memset(&c, 0, sizeof c);
    c.p = p;
    rc = gt_run(argv, probe_line, drop_line, &c, NULL);
    free(input);
    if (rc == -1)
        return GT_ERR_SPAWN;
    if (rc > 0 || c.failed || p->count == 0) {
        gt_probe_free(p);
        return c.failed ? GT_ERR_MEMORY : GT_ERR_OPEN;
    }
    for (i = 0; i < p->count; i++) {
        gt_stream *s = &p->s[i];
        if (s->type == GT_VIDEO && s->attached_pic)
            s->type = GT_OTHER;     /* cover art is not a video track */
        if (s->type == GT_VIDEO && (s->width <= 0 || s->height <= 0))
            s->type = GT_OTHER;
        s->ord = s->type ? ords[s->type]++ : -1;
        if (p->duration <= 0 && s->duration > p->duration)
            p->duration = s->duration;
    }
    return GT_OK;
}

void gt_probe_free(gt_probe *p)
{
    free(p->s);
    p->s = NULL;
    p->count = 0;
}

/* ---- exported: registration and stream queries ------------------------------------------ */

/* Nothing is licensed here: every key and code is accepted (0 = success). */
GTAPI int RegisterGT(const uint16_t *key, int keyLength, const uint16_t *code, int codeLength)
{
    (void)key;
    (void)keyLength;
    (void)code;
    (void)codeLength;
    return GT_OK;
}

/* Keeps the callback; ffprobe/ffmpeg messages and this library's own go to it as UTF-16. */
GTAPI int SetCallbackOnMessage(gt_message_cb callback)
{
    __atomic_store_n(&g_message_cb, callback, __ATOMIC_RELEASE);
    return GT_OK;
}

GTAPI int GetStreamCount(const uint16_t *path, int *videoCount, int *audioCount, int *subtitleCount)
{
    gt_probe p;
    char *file = gt_path(path);
    int rc = gt_probe_file(file, &p), i, n[4] = {0, 0, 0, 0};
    free(file);
    if (rc != GT_OK)
        return rc;
    for (i = 0; i < p.count; i++)
        n[p.s[i].type]++;
    gt_probe_free(&p);
    if (videoCount)
        *videoCount = n[GT_VIDEO];
    if (audioCount)
        *audioCount = n[GT_AUDIO];
    if (subtitleCount)
        *subtitleCount = n[GT_SUBTITLE];
    return GT_OK;
}

/* Seconds; 0 when the file cannot be read. */
GTAPI double GetDuration(const uint16_t *path)
{
    gt_probe p;
    double d;
    char *file = gt_path(path);
    int rc = gt_probe_file(file, &p);
    free(file);
    if (rc != GT_OK)
        return 0.0;
    d = p.duration;
    gt_probe_free(&p);
    return d;
}

#define LABEL_SLOT 512

/* Fills entry i of each array for the i-th video, audio or subtitle stream in file order, at most
 * count entries, the way ReadStreamInfos reads them back into MediumDetails:
 *   streamIndexes                   stream index in the file
 *   streamTypes                     1 video, 2 audio, 3 subtitle
 *   firstTrackNumbers               position among the streams of its type (0-based)
 *   labels                          language tag ("und" if none), NUL-terminated, 512 bytes a slot
 *   frameRates                      frame rate (0 for audio/subtitles)
 *   bitRates                        bit rate in bits/s (0 if unknown)
 *   widths / heights                width / height (video)
 *   totalBytes                      stream size in bytes (from its bit rate and duration, or the
 *                                   container's byte count; 0 if unknown)
 *   channelCounts / sampleRates     channels / sample rate (audio) */
GTAPI int GetStreamInfo(const uint16_t *path, int count, int *streamIndexes, int *streamTypes,
                        int *firstTrackNumbers, char *labels, double *frameRates, double *bitRates,
                        int *widths, int *heights, uint64_t *totalBytes, int *channelCounts,
                        int *sampleRates)
{
    gt_probe p;
    char *file = gt_path(path);
    int rc = gt_probe_file(file, &p), i, o = 0;
    free(file);
    if (rc != GT_OK)
        return rc;
    for (i = 0; i < p.count && o < count; i++) {
        gt_stream *s = &p.s[i];
        double dur = s->duration > 0 ? s->duration : p.duration;
        double bytes = s->tag_bytes > 0 ? s->tag_bytes : s->bit_rate * dur / 8.0;
        if (s->type == GT_OTHER)
            continue;
        if (streamIndexes) streamIndexes[o] = s->index;
        if (streamTypes) streamTypes[o] = s->type;
        if (firstTrackNumbers) firstTrackNumbers[o] = s->ord;
        if (labels) snprintf(labels + (size_t)o * LABEL_SLOT, LABEL_SLOT, "%s", s->lang[0] ? s->lang : "und");
        if (frameRates) frameRates[o] = s->type == GT_VIDEO ? s->fps : 0.0;
        if (bitRates) bitRates[o] = s->bit_rate;
        if (widths) widths[o] = s->width;
        if (heights) heights[o] = s->height;
        if (totalBytes) totalBytes[o] = bytes > 0 ? (uint64_t)(bytes + 0.5) : 0;
        if (channelCounts) channelCounts[o] = s->channels;
        if (sampleRates) sampleRates[o] = s->sample_rate;
        o++;
    }
    gt_probe_free(&p);
    return GT_OK;
}
