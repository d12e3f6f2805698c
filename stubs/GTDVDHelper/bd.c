/*
 * Stand-in for the native DVD/BD helper library GTDVDHelperDll_x64, written from the
 * program's DllImport declarations (src/App/Burning/DvdHelper.cs). It does the work by
 * handing on to Debian's tools: mplex (mjpegtools) or ffmpeg, dvdauthor, genisoimage, ffprobe.
 *
 * This file: the Blu-ray jobs.
 *   GTStartMakeBD(szSources[], nSrcCount, szBDMFName, bIsVideoCD, bMovFirstSec)
 *       A PLAIN STAND-IN: no served package authors Blu-ray, so this writes no index.bdmv,
 *       MovieObject.bdmv, playlists or clip information. It makes the plain BDMV folder tree
 *       (BDMV/PLAYLIST, CLIPINF, STREAM, BACKUP and CERTIFICATE/) under szBDMFName (a path
 *       that itself ends in BDMV means its parent) and muxes the given streams with ffmpeg
 *       (stream copy, MPEG-TS with 192-byte m2ts packets) into BDMV/STREAM/00000.m2ts.
 *       Sources are taken in order; a source with a video stream starts a new clip (00001,
 *       00002, ...) when the current clip already has video, other sources (audio) join the
 *       current clip, so "video, audio, audio" gives one clip and "movie, movie" gives two.
 *       Video and audio streams are muxed; subtitle streams are left out (named in a message).
 *       bIsVideoCD (BD structure on CD/DVD media) gives the AVCHD file name 00000.MTS.
 *       bMovFirstSec has no counterpart here and is ignored.
 *       Clips left in BDMV/STREAM by an earlier run are removed first.
 *       Raw H.264/HEVC/VC-1 elementary streams carry no timestamps: they are timed from their
 *       frame rate, and their presentation times are set equal to the decoding times (ffmpeg
 *       cannot recover B-frame reordering from a raw stream); streams in a container keep theirs.
 *   GTStartBDMakeISOFromFolder(szInputFolder, szOutPutFile, progress, end)
 *       makes an image of a BD folder (the one holding BDMV, or BDMV itself) with
 *       `genisoimage -udf -iso-level 3 -allow-limited-size`; reports only through the two
 *       callbacks it is given (either may be null); its error text is GTGetErrorMessageMakeBD's.
 * Each Start blocks until done (see common.c) and returns 0 or a GT_ERR_* code.
 */
#define _GNU_SOURCE
#include "gtdvdhelper.h"

#include <ctype.h>
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

static char err_bd[GT_ERRLEN];
static gt_job job_bd = GT_JOB_INIT("MakeBD", err_bd);
static gt_job job_bdiso = GT_JOB_INIT("BDMakeISO", err_bd);

int32_t GTSetCallbackOnMessageMakeBD(gt_msg_cb cb) { job_bd.on_msg = cb; return 0; }
int32_t GTSetCallbackOnProgressMakeBD(gt_prog_cb cb) { job_bd.on_prog = cb; return 0; }
int32_t GTSetCallbackOnCompleteMakeBD(gt_done_cb cb) { job_bd.on_done = cb; return 0; }
const char *GTGetErrorMessageMakeBD(void) { return err_bd; }
int32_t GTStopMakeBD(void) { return gt_stop(&job_bd); }
int32_t GTStopBDMakeISOFromFolder(void) { return gt_stop(&job_bdiso); }

static int is_clip_name(const char *n)
{
    int i;
    for (i = 0; i < 5; i++)
        if (!isdigit((unsigned char)n[i]))
            return 0;
    return !strcmp(n + 5, ".m2ts") || !strcmp(n + 5, ".MTS");
}

static int has_type(const gt_probe *p, const char *type)
{
    int i;
    for (i = 0; i < p->n; i++)
        if (!strcmp(p->s[i].type, type))
            return 1;
    return 0;
}

/* Raw elementary video: no container, so no timestamps of its own. */
static int raw_video(const gt_probe *p)
{
    return !strcmp(p->format, "h264") || !strcmp(p->format, "hevc") || !strcmp(p->format, "vc1") ||
           !strcmp(p->format, "mpegvideo") || !strcmp(p->format, "m4v") ||
           !strcmp(p->format, "cavsvideo");
}

static int needs_setts(const gt_probe *p)
{
    return raw_video(p) && strcmp(p->format, "mpegvideo");
}

/* Muxes sources first..last-1 into one clip file. */
static int mux_clip(gt_job *j, gt_list *a, gt_probe *pr, int first, int last, const char *out)
{
    int cnt = last - first, i, s, k = 0, o = 0, oi = 0, rc;
    char **argv = calloc((size_t)cnt * 8 + (size_t)cnt * GT_MAXSTREAMS * 4 + 24, sizeof *argv);
    char **owned = calloc((size_t)cnt * 3 + (size_t)cnt * GT_MAXSTREAMS * 2 + 4, sizeof *owned);
    char buf[64];
    if (!argv || !owned) {
        free(argv);
        free(owned);
        return GT_ERR_IO;
    }
#define OWN(str) (owned[o++] = strdup(str))
    argv[k++] = "ffmpeg";
    argv[k++] = "-nostdin";
    argv[k++] = "-hide_banner";
    argv[k++] = "-loglevel";
    argv[k++] = "warning";
    argv[k++] = "-y";
    for (i = first; i < last; i++) {
        if (raw_video(&pr[i])) {
            double r = 0;
            for (s = 0; s < pr[i].n; s++)
                if (!strcmp(pr[i].s[s].type, "video"))
                    r = gt_rate_value(pr[i].s[s].rate);
            argv[k++] = "-fflags";
            argv[k++] = "+genpts";
            if (r > 1 && r < 301) {
                snprintf(buf, sizeof buf, "%.6g", r);
                argv[k++] = "-framerate";
                argv[k++] = OWN(buf);
            }
        }
        argv[k++] = "-i";
        argv[k++] = owned[o++] = gt_file_arg(a->src[i]);
    }
    for (i = first; i < last; i++) {
        for (s = 0; s < pr[i].n; s++) {
            const gt_stream *st = &pr[i].s[s];
            if (!strcmp(st->type, "video") || !strcmp(st->type, "audio")) {
                snprintf(buf, sizeof buf, "%d:%d", i - first, st->index);
                argv[k++] = "-map";
                argv[k++] = OWN(buf);
                if (!strcmp(st->type, "video") && needs_setts(&pr[i])) {
                    snprintf(buf, sizeof buf, "-bsf:%d", oi);
                    argv[k++] = OWN(buf);
                    argv[k++] = "setts=pts=DTS";
                }
                oi++;
            } else if (!strcmp(st->type, "subtitle")) {
                gt_message(j, "MakeBD: subtitle stream %d (%s) of %s is not muxed", st->index,
                           st->codec, a->src[i]);
            }
        }
    }
    if (oi == 0) {
        gt_fail(j, "MakeBD: no video or audio stream in the sources of %s", out);
        rc = GT_ERR_ARGS;
    } else {
        argv[k++] = "-c";
        argv[k++] = "copy";
        argv[k++] = "-f";
        argv[k++] = "mpegts";
        argv[k++] = "-mpegts_m2ts_mode";
        argv[k++] = "1";
        argv[k++] = owned[o++] = gt_file_arg(out);
        argv[k] = NULL;
        rc = GT_OK;
        for (i = 0; i < k; i++)
            if (!argv[i])
                rc = GT_ERR_IO;
        if (rc == GT_OK)
            rc = gt_run(j, argv, NULL, out);
    }
#undef OWN
    for (i = 0; i < o; i++)
        free(owned[i]);
    free(owned);
    free(argv);
    return rc;
}

static int bd_body(gt_job *j, void *arg)
{
    gt_list *a = arg;
    char *bdmv = NULL, *stream = NULL;
    gt_probe *pr = NULL;
    int i, rc = GT_OK, clip = 0;
    static const char *sub[] = { "PLAYLIST", "CLIPINF", "STREAM", "BACKUP" };

    rc = gt_check_sources(j, a);
    if (rc != GT_OK)
        return rc;
    pr = calloc((size_t)a->n, sizeof *pr);
    if (!pr)
        return GT_ERR_IO;
    for (i = 0; i < a->n; i++) {
        if (gt_probe_file(a->src[i], &pr[i]) != 0) {
            gt_fail(j, "MakeBD: ffprobe cannot read %s", a->src[i]);
            rc = gt_have_tool("ffprobe") ? GT_ERR_ARGS : GT_ERR_TOOL;
            goto out;
        }
    }

    gt_parent_if_named(&a->out, "BDMV");
    bdmv = gt_join(a->out, "BDMV");
    if (!bdmv) {
        rc = GT_ERR_IO;
        goto out;
    }
    for (i = 0; i < 4 && rc == GT_OK; i++) {
        char *d = gt_join(bdmv, sub[i]);
        if (!d || gt_mkdirs(d) != 0) {
            gt_fail(j, "MakeBD: cannot make the folder %s", d ? d : bdmv);
            rc = GT_ERR_IO;
        }
        free(d);
    }
    if (rc == GT_OK) {
        char *d = gt_join(a->out, "CERTIFICATE/BACKUP");
        if (!d || gt_mkdirs(d) != 0) {
            gt_fail(j, "MakeBD: cannot make the folder %s/CERTIFICATE", a->out);
            rc = GT_ERR_IO;
        }
        free(d);
    }
    if (rc != GT_OK)
        goto out;
    stream = gt_join(bdmv, "STREAM");
    if (!stream) {
        rc = GT_ERR_IO;
        goto out;
    }
    gt_clear_dir(j, stream, is_clip_name, "clip(s) of an earlier run");
    gt_message(j, "MakeBD: %d source(s) into %s (plain stand-in: streams muxed into BDMV/STREAM, "
                  "no BD navigation files)", a->n, bdmv);
    gt_progress(j, 0);

    for (i = 0; i < a->n && rc == GT_OK;) {
        int last = i + 1, video = has_type(&pr[i], "video");
        int64_t bytes = gt_file_size(a->src[i]);
        char name[32], *out;
        while (last < a->n && !(video && has_type(&pr[last], "video"))) {
            video |= has_type(&pr[last], "video");
            bytes += gt_file_size(a->src[last]);
            last++;
        }
        snprintf(name, sizeof name, "%05d.%s", clip, a->flag ? "MTS" : "m2ts");
        out = gt_join(stream, name);
        if (!out) {
            rc = GT_ERR_IO;
            break;
        }
        gt_message(j, "MakeBD: clip %s from %d source(s)", name, last - i);
        rc = mux_clip(j, a, pr, i, last, out);
        if (rc != GT_OK)
            unlink(out);
        free(out);
        j->base += bytes;
        clip++;
        i = last;
    }
out:
    free(pr);
    free(bdmv);
    free(stream);
    return rc;
}

int32_t GTStartMakeBD(const uint16_t **szSources, int32_t nSrcCount, const uint16_t *szBDMFName,
                      int32_t bIsVideoCD, int32_t bMovFirstSec)
{
    gt_list a;
    int rc;
    (void)bMovFirstSec;
    gt_read_list(&a, nSrcCount, szBDMFName, szSources, bIsVideoCD != 0);
    rc = gt_start(&job_bd, bd_body, &a, 0, NULL, NULL);
    gt_free_list(&a);
    return rc;
}

/* ---------- BD image from folder ---------- */

int32_t GTStartBDMakeISOFromFolder(const uint16_t *szInputFolder, const uint16_t *szOutPutFile,
                                   gt_prog_cb pCallBackProgress, gt_done_cb pCallBackEnd)
{
    static const char *const opts[] = { "-udf", "-iso-level", "3", "-allow-limited-size", NULL };
    return gt_start_image(&job_bdiso, szInputFolder, szOutPutFile, "BDMV", "BLURAY", opts, 1,
                          pCallBackProgress, pCallBackEnd);
}
