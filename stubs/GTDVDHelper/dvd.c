/*
 * Stand-in for the native DVD/BD helper library GTDVDHelperDll_x64, written from the
 * program's DllImport declarations (src/App/Burning/DvdHelper.cs). It does the work by
 * handing on to Debian's tools: mplex (mjpegtools) or ffmpeg, dvdauthor, genisoimage, ffprobe.
 *
 * This file: the four RegisterDll_* calls and the DVD jobs.
 *   GTStartMPlex(nCount, szOutPutFile, szSources[], nFLGSrc)
 *       multiplexes the elementary streams szSources[0..nCount-1] (MPEG-2 video .m2v, AC-3,
 *       MPEG audio, LPCM, ...) into one DVD MPEG program stream szOutPutFile with
 *       `mplex -f 8` (ffmpeg `-f dvd` when mplex is not installed). nFLGSrc is not needed:
 *       the format comes from the streams.
 *   GTStartMakeDVD(nCount, szOutPutDir, szSources[], nFLGSrc)
 *       authors the program streams szSources[] into a DVD-Video folder with dvdauthor: one
 *       title per source, played one after the other; szOutPutDir receives VIDEO_TS (and
 *       AUDIO_TS); a path that itself ends in VIDEO_TS means its parent. Authored files left in
 *       that VIDEO_TS by an earlier run are removed first (dvdauthor would add to them).
 *       nFLGSrc is the video standard as elsewhere in the program: 1 PAL, 2 NTSC; any other
 *       value lets the first source decide (25 fps or 576 lines: PAL, else NTSC).
 *   GTStartMakeDVDISO(szRetainedFilesFolder, szDstFile)
 *       makes a DVD-Video image of the authored folder (the one holding VIDEO_TS, or VIDEO_TS
 *       itself) with `genisoimage -dvd-video`.
 * Each Start blocks until the tool has finished (see common.c), reports through the callbacks
 * registered with GTSetCallbackOn*<Job>, and returns 0 or a GT_ERR_* code; the reason stays in
 * GTGetErrorMessage<Job>() until the next Start of that job. A single output file left
 * half-written by a failed or stopped job is removed.
 */
#define _GNU_SOURCE
#include "gtdvdhelper.h"

#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

static char err_mplex[GT_ERRLEN], err_dvd[GT_ERRLEN], err_dvdiso[GT_ERRLEN];
static gt_job job_mplex = GT_JOB_INIT("MPlex", err_mplex);
static gt_job job_dvd = GT_JOB_INIT("MakeDVD", err_dvd);
static gt_job job_dvdiso = GT_JOB_INIT("MakeDVDISO", err_dvdiso);

/* ---------- registration (paths the program passes are kept, nothing needs them) ---------- */

static char reg_paths[4][2][512];

static int32_t keep(int k, const char *a, const char *b)
{
    snprintf(reg_paths[k][0], sizeof reg_paths[k][0], "%s", a ? a : "");
    snprintf(reg_paths[k][1], sizeof reg_paths[k][1], "%s", b ? b : "");
    return 0;
}

int32_t RegisterDll_MPlex(const char *szGenMPlexPath, const char *szAacEncPath)
{
    return keep(0, szGenMPlexPath, szAacEncPath);
}

int32_t RegisterDll_MakeDVDISO(const char *szRetainedFilesFolder, const char *szMakeDvdBase)
{
    return keep(1, szRetainedFilesFolder, szMakeDvdBase);
}

int32_t RegisterDll_DVDAuthor(const char *szRetainedFilesFolder, const char *szMakeDvdBase)
{
    return keep(2, szRetainedFilesFolder, szMakeDvdBase);
}

int32_t RegisterDll_BDAuthor(const char *szRetainedFilesFolder, const char *szMakeDvdBase)
{
    return keep(3, szRetainedFilesFolder, szMakeDvdBase);
}

/* ---------- callbacks and error texts ---------- */

int32_t GTSetCallbackOnMessageMPlex(gt_msg_cb cb) { job_mplex.on_msg = cb; return 0; }
int32_t GTSetCallbackOnProgressMPlex(gt_prog_cb cb) { job_mplex.on_prog = cb; return 0; }
int32_t GTSetCallbackOnCompleteMPlex(gt_done_cb cb) { job_mplex.on_done = cb; return 0; }
int32_t GTSetCallbackOnMessageMakeDVD(gt_msg_cb cb) { job_dvd.on_msg = cb; return 0; }
int32_t GTSetCallbackOnProgressMakeDVD(gt_prog_cb cb) { job_dvd.on_prog = cb; return 0; }
int32_t GTSetCallbackOnCompleteMakeDVD(gt_done_cb cb) { job_dvd.on_done = cb; return 0; }
int32_t GTSetCallbackOnMessageMakeDVDISO(gt_msg_cb cb) { job_dvdiso.on_msg = cb; return 0; }
int32_t GTSetCallbackOnProgressMakeDVDISO(gt_prog_cb cb) { job_dvdiso.on_prog = cb; return 0; }
int32_t GTSetCallbackOnCompleteMakeDVDISO(gt_done_cb cb) { job_dvdiso.on_done = cb; return 0; }

const char *GTGetErrorMessageMPlex(void) { return err_mplex; }
const char *GTGetErrorMessageMakeDVD(void) { return err_dvd; }
const char *GTGetErrorMessageMakeDVDISO(void) { return err_dvdiso; }

int32_t GTStopMPlex(void) { return gt_stop(&job_mplex); }
int32_t GTStopMakeDVD(void) { return gt_stop(&job_dvd); }
int32_t GTStopMakeDVDISO(void) { return gt_stop(&job_dvdiso); }

/* ---------- MPlex ---------- */

static int mplex_body(gt_job *j, void *arg)
{
    gt_list *a = arg;
    char **argv;
    int rc, i, k = 0;
    rc = gt_check_sources(j, a);
    if (rc != GT_OK)
        return rc;
    rc = gt_make_parent(j, a->out);
    if (rc != GT_OK)
        return rc;
    argv = calloc((size_t)a->n * 5 + 20, sizeof *argv);
    if (!argv)
        return GT_ERR_IO;
    gt_message(j, "MPlex: %d stream(s) into %s", a->n, a->out);
    gt_progress(j, 0);
    if (gt_have_tool("mplex")) {
        argv[k++] = "mplex";
        argv[k++] = "-v";
        argv[k++] = "1";
        argv[k++] = "-f";
        argv[k++] = "8";
        argv[k++] = "-o";
        argv[k++] = a->out;
        for (i = 0; i < a->n; i++)
            argv[k++] = a->src[i];
        rc = gt_run(j, argv, NULL, a->out);
    } else if (!gt_have_tool("ffmpeg")) {
        gt_fail(j, "MPlex: neither mplex (mjpegtools) nor ffmpeg is installed");
        rc = GT_ERR_TOOL;
    } else {
        char **owned = calloc((size_t)a->n * 2 + 2, sizeof *owned);
        int o = 0;
        argv[k++] = "ffmpeg";
        argv[k++] = "-nostdin";
        argv[k++] = "-hide_banner";
        argv[k++] = "-loglevel";
        argv[k++] = "warning";
        argv[k++] = "-y";
        for (i = 0; owned && i < a->n; i++) {
            argv[k++] = "-fflags";
            argv[k++] = "+genpts";
            argv[k++] = "-i";
            argv[k++] = owned[o++] = gt_file_arg(a->src[i]);
        }
        for (i = 0; owned && i < a->n; i++) {
            char m[16];
            snprintf(m, sizeof m, "%d", i);
            argv[k++] = "-map";
            argv[k++] = owned[o++] = strdup(m);
        }
        argv[k++] = "-c";
        argv[k++] = "copy";
        argv[k++] = "-f";
        argv[k++] = "dvd";
        argv[k++] = owned ? (owned[o++] = gt_file_arg(a->out)) : NULL;
        rc = owned ? gt_run(j, argv, NULL, a->out) : GT_ERR_IO;
        for (i = 0; owned && i < o; i++)
            free(owned[i]);
        free(owned);
    }
    free(argv);
    if (rc != GT_OK)
        unlink(a->out);
    return rc;
}

int32_t GTStartMPlex(int32_t nCount, const uint16_t *szOutPutFile, const uint16_t **szSources, int32_t nFLGSrc)
{
    gt_list a;
    int rc;
    gt_read_list(&a, nCount, szOutPutFile, szSources, nFLGSrc);
    rc = gt_start(&job_mplex, mplex_body, &a, 0, NULL, NULL);
    gt_free_list(&a);
    return rc;
}

/* ---------- MakeDVD ---------- */

/* "PAL" or "NTSC" from nFLGSrc (1 / 2) or from the first source's video stream. */
static const char *video_standard(gt_job *j, gt_list *a)
{
    gt_probe *p;
    const char *std = NULL;
    int i;
    if (a->flag == 1)
        return "PAL";
    if (a->flag == 2)
        return "NTSC";
    p = malloc(sizeof *p);
    if (p && gt_probe_file(a->src[0], p) == 0) {
        for (i = 0; i < p->n && !std; i++) {
            double r;
            if (strcmp(p->s[i].type, "video"))
                continue;
            r = gt_rate_value(p->s[i].rate);
            if ((r > 24.5 && r < 25.5) || p->s[i].height == 576 || p->s[i].height == 288)
                std = "PAL";
            else
                std = "NTSC";
        }
    }
    free(p);
    if (!std) {
        gt_message(j, "MakeDVD: video standard not found in %s, using NTSC", a->src[0]);
        std = "NTSC";
    }
    return std;
}

static int authored_name(const char *n)
{
    const char *dot = strrchr(n, '.');
    if (!dot || (strcmp(dot, ".IFO") && strcmp(dot, ".BUP") && strcmp(dot, ".VOB")))
        return 0;
    return !strncmp(n, "VIDEO_TS.", 9) || !strncmp(n, "VTS_", 4);
}

static void xml_escaped(FILE *f, const char *s)
{
    for (; *s; s++) {
        switch (*s) {
        case '&': fputs("&amp;", f); break;
        case '<': fputs("&lt;", f); break;
        case '>': fputs("&gt;", f); break;
        case '"': fputs("&quot;", f); break;
        case '\'': fputs("&apos;", f); break;
        default: fputc(*s, f);
        }
    }
}

static int write_dvdauthor_xml(gt_list *a, const char *std, char *path)
{
    FILE *f;
    int i, fd = mkstemps(path, 4);
    char lower[8];
    if (fd < 0)
        return -1;
    f = fdopen(fd, "w");
    if (!f) {
        close(fd);
        return -1;
    }
    snprintf(lower, sizeof lower, "%s", std[0] == 'P' ? "pal" : "ntsc");
    fprintf(f, "<dvdauthor>\n  <vmgm />\n  <titleset>\n    <titles>\n");
    fprintf(f, "      <video format=\"%s\" />\n", lower);
    for (i = 0; i < a->n; i++) {
        fprintf(f, "      <pgc>\n        <vob file=\"");
        xml_escaped(f, a->src[i]);
        fprintf(f, "\" />\n");
        if (i + 1 < a->n)
            fprintf(f, "        <post>jump title %d;</post>\n", i + 2);
        fprintf(f, "      </pgc>\n");
    }
    fprintf(f, "    </titles>\n  </titleset>\n</dvdauthor>\n");
    return fclose(f) == 0 ? 0 : -1;
}

static int dvd_body(gt_job *j, void *arg)
{
    gt_list *a = arg;
    const char *std, *tmp = getenv("TMPDIR");
    char xml[4096], env[32], *vts;
    char *envv[2];
    int rc;
    rc = gt_check_sources(j, a);
    if (rc != GT_OK)
        return rc;
    gt_parent_if_named(&a->out, "VIDEO_TS");
    vts = gt_join(a->out, "VIDEO_TS");
    if (!vts || gt_mkdirs(a->out) != 0) {
        gt_fail(j, "MakeDVD: cannot make the folder %s", a->out);
        free(vts);
        return GT_ERR_IO;
    }
    gt_clear_dir(j, vts, authored_name, "file(s) of an earlier authoring");
    std = video_standard(j, a);
    gt_message(j, "MakeDVD: %d title(s), %s, into %s", a->n, std, a->out);
    gt_progress(j, 0);

    snprintf(xml, sizeof xml, "%s/gtdvdauthor-XXXXXX.xml", tmp && *tmp ? tmp : "/tmp");
    if (write_dvdauthor_xml(a, std, xml) != 0) {
        gt_fail(j, "MakeDVD: cannot write the dvdauthor description %s", xml);
        free(vts);
        return GT_ERR_IO;
    }
    snprintf(env, sizeof env, "VIDEO_FORMAT=%s", std);
    envv[0] = env;
    envv[1] = NULL;
    {
        char *argv[] = { "dvdauthor", "-o", a->out, "-x", xml, NULL };
        rc = gt_run(j, argv, envv, vts);
    }
    unlink(xml);
    free(vts);
    return rc;
}

int32_t GTStartMakeDVD(int32_t nCount, const uint16_t *szOutPutDir, const uint16_t **szSources, int32_t nFLGSrc)
{
    gt_list a;
    int rc;
    gt_read_list(&a, nCount, szOutPutDir, szSources, nFLGSrc);
    rc = gt_start(&job_dvd, dvd_body, &a, 0, NULL, NULL);
    gt_free_list(&a);
    return rc;
}

/* ---------- MakeDVDISO ---------- */

int32_t GTStartMakeDVDISO(const uint16_t *szRetainedFilesFolder, const uint16_t *szDstFile)
{
    static const char *const opts[] = { "-dvd-video", NULL };
    return gt_start_image(&job_dvdiso, szRetainedFilesFolder, szDstFile, "VIDEO_TS", "DVD_VIDEO",
                          opts, 0, NULL, NULL);
}
