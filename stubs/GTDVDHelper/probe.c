/*
 * Stand-in for the native DVD/BD helper library GTDVDHelperDll_x64, written from the
 * program's DllImport declarations (src/App/Burning/DvdHelper.cs). It does the work by
 * handing on to Debian's tools: mplex (mjpegtools) or ffmpeg, dvdauthor, genisoimage, ffprobe.
 *
 * This file: what ffprobe says about a media file, and the three BD look-ups
 * GTBDGetFileDuration, GTBDGetFileStreamCount and GTBDGetFileStreamInfo.
 *
 * Streams counted and listed are the video, audio and subtitle streams, in file order.
 * Per stream (as DvdHelper.GetBdFileStreams reads it back):
 *   pPIDs[i]        the MPEG-TS PID (ffprobe "id") when the container has one, else the index
 *   pTypes[i]       one fixed code per codec, grouped as DvdHelper.GetStreamKind groups them:
 *                   video    1 h264, 6 mpeg2video, 7 vc1, 14 mpeg1video, 15 hevc, 16 other video
 *                   audio    2 ac3, 3 dts, 5 pcm (LPCM), 9 eac3, 10 truehd, 4 aac,
 *                            8 mp2/mp3, 17 other audio
 *                   subtitle 12 hdmv_pgs_subtitle, 11 text (subrip, ass, mov_text, ...),
 *                            13 other subtitle
 *   four text slots of 512 bytes each, UTF-8, NUL-terminated:
 *   szAttributes    codec and its attributes ("h264 (High), 1280x720, 25 fps", "ac3, 48000 Hz, stereo")
 *   szTypes         "video", "audio" or "subtitle"
 *   szLanguage      the language tag, "und" when there is none
 *   szCoding        the codec's long name
 */
#define _GNU_SOURCE
#include "gtdvdhelper.h"

#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define SLOT 512   /* DvdHelper.BD_sizeof_Struct */

double gt_rate_value(const char *rate)
{
    double a = 0, b = 1;
    if (!rate || !*rate)
        return 0;
    if (sscanf(rate, "%lf/%lf", &a, &b) == 2)
        return b > 0 ? a / b : 0;
    return atof(rate);
}

static void set_field(gt_stream *s, const char *k, const char *v)
{
#define CP(dst) snprintf(dst, sizeof dst, "%s", v)
    if (!strcmp(k, "index"))
        s->index = atoi(v);
    else if (!strcmp(k, "id"))
        s->pid = (strncmp(v, "N/A", 3) && *v) ? (int)strtol(v, NULL, 0) : -1;
    else if (!strcmp(k, "codec_type"))
        CP(s->type);
    else if (!strcmp(k, "codec_name"))
        CP(s->codec);
    else if (!strcmp(k, "codec_long_name"))
        CP(s->longname);
    else if (!strcmp(k, "profile"))
        CP(s->profile);
    else if (!strcmp(k, "width"))
        s->width = atoi(v);
    else if (!strcmp(k, "height"))
        s->height = atoi(v);
    else if (!strcmp(k, "r_frame_rate"))
        CP(s->rate);
    else if (!strcmp(k, "sample_rate"))
        s->sample_rate = atoi(v);
    else if (!strcmp(k, "channels"))
        s->channels = atoi(v);
    else if (!strcmp(k, "channel_layout"))
        CP(s->layout);
    else if (!strcmp(k, "TAG:language"))
        CP(s->lang);
#undef CP
}

/* Fills p from ffprobe's plain "key=value" report. Returns 0, or -1 when ffprobe is missing
 * or cannot read the file. Streams inside [PROGRAM] sections (MPEG-TS) are repeats and are
 * skipped. */
int gt_probe_file(const char *path, gt_probe *p)
{
    char *arg, *out, *line, *save = NULL;
    int status, in_program = 0, in_stream = 0, in_format = 0;
    char *argv[] = { "ffprobe", "-v", "error", "-show_entries",
                     "format=format_name,duration:stream=index,id,codec_type,codec_name,"
                     "codec_long_name,profile,width,height,r_frame_rate,sample_rate,channels,"
                     "channel_layout:stream_tags=language",
                     "-of", "default", NULL, NULL };
    memset(p, 0, sizeof *p);
    if (!path || !*path)
        return -1;
    arg = malloc(strlen(path) + 6);
    if (!arg)
        return -1;
    strcpy(arg, "file:");
    strcat(arg, path);
    argv[7] = arg;
    out = gt_capture(argv, &status);
    free(arg);
    if (!out)
        return -1;
    if (status != 0) {
        free(out);
        return -1;
    }
    for (line = strtok_r(out, "\n", &save); line; line = strtok_r(NULL, "\n", &save)) {
        char *eq;
        size_t n = strlen(line);
        if (n && line[n - 1] == '\r')
            line[--n] = 0;
        if (!strcmp(line, "[PROGRAM]")) {
            in_program = 1;
        } else if (!strcmp(line, "[/PROGRAM]")) {
            in_program = 0;
        } else if (!strcmp(line, "[STREAM]")) {
            in_stream = !in_program && p->n < GT_MAXSTREAMS;
            if (in_stream) {
                memset(&p->s[p->n], 0, sizeof p->s[0]);
                p->s[p->n].pid = -1;
            }
        } else if (!strcmp(line, "[/STREAM]")) {
            if (in_stream) {
                if (p->s[p->n].pid < 0)
                    p->s[p->n].pid = p->s[p->n].index;
                p->n++;
            }
            in_stream = 0;
        } else if (!strcmp(line, "[FORMAT]")) {
            in_format = 1;
        } else if (!strcmp(line, "[/FORMAT]")) {
            in_format = 0;
        } else if ((eq = strchr(line, '=')) != NULL) {
            *eq = 0;
            if (in_stream)
                set_field(&p->s[p->n], line, eq + 1);
            else if (in_format && !strcmp(line, "duration"))
                p->duration = strncmp(eq + 1, "N/A", 3) ? atof(eq + 1) : 0;
            else if (in_format && !strcmp(line, "format_name"))
                snprintf(p->format, sizeof p->format, "%s", eq + 1);
        }
    }
    free(out);
    return 0;
}

static int listed(const gt_stream *s)
{
    return !strcmp(s->type, "video") || !strcmp(s->type, "audio") || !strcmp(s->type, "subtitle");
}

static int type_code(const gt_stream *s)
{
    const char *c = s->codec;
    if (!strcmp(s->type, "video")) {
        if (!strcmp(c, "h264"))
            return 1;
        if (!strcmp(c, "mpeg2video"))
            return 6;
        if (!strcmp(c, "vc1"))
            return 7;
        if (!strcmp(c, "mpeg1video"))
            return 14;
        if (!strcmp(c, "hevc"))
            return 15;
        return 16;
    }
    if (!strcmp(s->type, "audio")) {
        if (!strcmp(c, "ac3"))
            return 2;
        if (!strcmp(c, "dts"))
            return 3;
        if (!strncmp(c, "pcm_", 4))
            return 5;
        if (!strcmp(c, "eac3"))
            return 9;
        if (!strcmp(c, "truehd") || !strcmp(c, "mlp"))
            return 10;
        if (!strcmp(c, "aac"))
            return 4;
        if (!strcmp(c, "mp2") || !strcmp(c, "mp3") || !strcmp(c, "mp1"))
            return 8;
        return 17;
    }
    if (!strcmp(c, "hdmv_pgs_subtitle"))
        return 12;
    if (!strcmp(c, "subrip") || !strcmp(c, "ass") || !strcmp(c, "ssa") || !strcmp(c, "mov_text") ||
        !strcmp(c, "webvtt") || !strcmp(c, "text"))
        return 11;
    return 13;
}

/* Copies at most SLOT-1 bytes without cutting a UTF-8 sequence in two. */
static void put_slot(char *base, int i, const char *text)
{
    char *d;
    size_t n = strlen(text);
    if (!base)
        return;
    d = base + (size_t)i * SLOT;
    if (n > SLOT - 1) {
        n = SLOT - 1;
        while (n > 0 && ((unsigned char)text[n] & 0xC0) == 0x80)
            n--;
    }
    memcpy(d, text, n);
    d[n] = 0;
}

static void describe(const gt_stream *s, char *buf, size_t len)
{
    size_t o = (size_t)snprintf(buf, len, "%s", s->codec[0] ? s->codec : "unknown");
    if (o < len && s->profile[0] && strcmp(s->profile, "unknown"))
        o += (size_t)snprintf(buf + o, len - o, " (%s)", s->profile);
    if (!strcmp(s->type, "video")) {
        double r = gt_rate_value(s->rate);
        if (o < len && s->width > 0)
            o += (size_t)snprintf(buf + o, len - o, ", %dx%d", s->width, s->height);
        if (o < len && r > 0)
            o += (size_t)snprintf(buf + o, len - o, ", %.3g fps", r);
    } else if (!strcmp(s->type, "audio")) {
        if (o < len && s->sample_rate > 0)
            o += (size_t)snprintf(buf + o, len - o, ", %d Hz", s->sample_rate);
        if (o < len && s->layout[0])
            o += (size_t)snprintf(buf + o, len - o, ", %s", s->layout);
        else if (o < len && s->channels > 0)
            o += (size_t)snprintf(buf + o, len - o, ", %d ch", s->channels);
    }
}

/* Duration in seconds, or -1 when the file cannot be read. */
double GTBDGetFileDuration(const uint16_t *szFilePath)
{
    char *path = gt_path(szFilePath);
    gt_probe *p = malloc(sizeof *p);
    double d = -1;
    if (path && p && gt_probe_file(path, p) == 0)
        d = p->duration;
    free(p);
    free(path);
    return d;
}

/* Number of video, audio and subtitle streams, or -1 when the file cannot be read. */
int32_t GTBDGetFileStreamCount(const uint16_t *szFilePath)
{
    char *path = gt_path(szFilePath);
    gt_probe *p = malloc(sizeof *p);
    int i, n = -1;
    if (path && p && gt_probe_file(path, p) == 0) {
        n = 0;
        for (i = 0; i < p->n; i++)
            if (listed(&p->s[i]))
                n++;
    }
    free(p);
    free(path);
    return n;
}

/* Fills nCount entries (see the top of this file). Entries past the streams found are
 * zeroed. Returns 0, -1 for bad arguments or an unreadable file, -2 when it has no streams. */
int32_t GTBDGetFileStreamInfo(const uint16_t *szFilePath, int32_t nCount, int32_t *pPIDs,
                              int32_t *pTypes, char *szAttributes, char *szTypes,
                              char *szLanguage, char *szCoding)
{
    char *path = gt_path(szFilePath);
    gt_probe *p = malloc(sizeof *p);
    int i, k = 0, rc = -1;
    if (!path || !p || nCount <= 0 || gt_probe_file(path, p) != 0)
        goto out;
    for (i = 0; i < p->n && k < nCount; i++) {
        const gt_stream *s = &p->s[i];
        char attr[SLOT];
        if (!listed(s))
            continue;
        describe(s, attr, sizeof attr);
        if (pPIDs)
            pPIDs[k] = s->pid;
        if (pTypes)
            pTypes[k] = type_code(s);
        put_slot(szAttributes, k, attr);
        put_slot(szTypes, k, s->type);
        put_slot(szLanguage, k, s->lang[0] ? s->lang : "und");
        put_slot(szCoding, k, s->longname[0] ? s->longname : s->codec);
        k++;
    }
    rc = k > 0 ? 0 : -2;
    for (; k < nCount; k++) {
        if (pPIDs)
            pPIDs[k] = 0;
        if (pTypes)
            pTypes[k] = 0;
        put_slot(szAttributes, k, "");
        put_slot(szTypes, k, "");
        put_slot(szLanguage, k, "");
        put_slot(szCoding, k, "");
    }
out:
    free(p);
    free(path);
    return rc;
}
