/*
 * Stand-in for the native DVD/BD helper library GTDVDHelperDll_x64, written from the
 * program's DllImport declarations (src/App/Burning/DvdHelper.cs). It does the work by
 * handing on to Debian's tools: mplex (mjpegtools) or ffmpeg, dvdauthor, genisoimage, ffprobe.
 *
 * This file: the shared plumbing. Paths (their UTF-8 from ../gt_utf8.c), running one tool as
 * a child process in its own process group (so Stop can end it), forwarding its output lines to
 * the message callback, progress from the growing output, and the blocking Start on a worker
 * pthread.
 */
#define _GNU_SOURCE
#include "gtdvdhelper.h"

#include <ctype.h>
#include <dirent.h>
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
#include <sys/stat.h>
#include <sys/wait.h>
#include <time.h>
#include <unistd.h>

extern char **environ;

/* ---------- text and paths ---------- */

/* A path from the program: UTF-8, Windows separators turned into '/', and a leading '-'
 * guarded so no tool reads it as an option. */
char *gt_path(const uint16_t *w)
{
    char *s = gt_utf8(w), *p;
    if (!s)
        return NULL;
    for (p = s; *p; p++)
        if (*p == '\\')
            *p = '/';
    if (s[0] == '-') {
        p = malloc(strlen(s) + 3);
        if (p) {
            strcpy(p, "./");
            strcat(p, s);
        }
        free(s);
        s = p;
    }
    return s;
}

void gt_strip_slashes(char *p)
{
    size_t n = strlen(p);
    while (n > 1 && p[n - 1] == '/')
        p[--n] = 0;
}

char *gt_join(const char *a, const char *b)
{
    size_t la = strlen(a);
    char *s = malloc(la + strlen(b) + 2);
    if (!s)
        return NULL;
    strcpy(s, a);
    if (la && a[la - 1] != '/')
        strcat(s, "/");
    strcat(s, b);
    return s;
}

const char *gt_basename(const char *p)
{
    const char *s = strrchr(p, '/');
    return s ? s + 1 : p;
}

char *gt_dirname(const char *p)
{
    const char *s = strrchr(p, '/');
    char *d;
    if (!s)
        return strdup(".");
    if (s == p)
        return strdup("/");
    d = strndup(p, (size_t)(s - p));
    return d;
}

int gt_is_file(const char *p)
{
    struct stat st;
    return p && stat(p, &st) == 0 && S_ISREG(st.st_mode);
}

int gt_is_dir(const char *p)
{
    struct stat st;
    return p && stat(p, &st) == 0 && S_ISDIR(st.st_mode);
}

/* Deletes the files in dir whose names match, telling how many went. */
void gt_clear_dir(gt_job *j, const char *dir, int (*match)(const char *name), const char *what)
{
    DIR *d = opendir(dir);
    struct dirent *e;
    int n = 0;
    if (!d)
        return;
    while ((e = readdir(d)) != NULL) {
        char *p;
        if (!match(e->d_name))
            continue;
        p = gt_join(dir, e->d_name);
        if (p && unlink(p) == 0)
            n++;
        free(p);
    }
    closedir(d);
    if (n)
        gt_message(j, "%s: removed %d %s in %s", j->name, n, what, dir);
}

int64_t gt_file_size(const char *p)
{
    struct stat st;
    if (!p || stat(p, &st) != 0)
        return 0;
    return (int64_t)st.st_size;
}

static int64_t tree_size(const char *p, int depth)
{
    struct stat st;
    DIR *d;
    struct dirent *e;
    int64_t sum = 0;
    if (lstat(p, &st) != 0)
        return 0;
    if (S_ISREG(st.st_mode))
        return (int64_t)st.st_size;
    if (!S_ISDIR(st.st_mode) || depth > 16)
        return 0;
    d = opendir(p);
    if (!d)
        return 0;
    while ((e = readdir(d)) != NULL) {
        char *c;
        if (!strcmp(e->d_name, ".") || !strcmp(e->d_name, ".."))
            continue;
        c = gt_join(p, e->d_name);
        if (c) {
            sum += tree_size(c, depth + 1);
            free(c);
        }
    }
    closedir(d);
    return sum;
}

int64_t gt_tree_size(const char *p)
{
    return p ? tree_size(p, 0) : 0;
}

int gt_mkdirs(const char *p)
{
    char *s = strdup(p), *q;
    int rc = 0;
    if (!s)
        return -1;
    for (q = s + 1; ; q++) {
        if (*q == '/' || *q == 0) {
            char c = *q;
            *q = 0;
            if (mkdir(s, 0777) != 0 && errno != EEXIST)
                rc = -1;
            *q = c;
            if (!c)
                break;
        }
    }
    free(s);
    return (rc == 0 && gt_is_dir(p)) ? 0 : -1;
}

/* A disc label from a folder name: upper case, [A-Z0-9_], at most 32 characters. */
char *gt_volume_label(const char *folder, const char *fallback)
{
    const char *b = gt_basename(folder);
    char *l = malloc(33);
    int i = 0;
    if (!l)
        return NULL;
    for (; *b && i < 32; b++) {
        unsigned char c = (unsigned char)*b;
        l[i++] = (isalnum(c) && c < 0x80) ? (char)toupper(c) : '_';
    }
    l[i] = 0;
    if (!i || strspn(l, "_") == (size_t)i)
        snprintf(l, 33, "%s", fallback);
    return l;
}

/* ---------- reporting ---------- */

void gt_message(gt_job *j, const char *fmt, ...)
{
    char buf[1024];
    va_list ap;
    gt_msg_cb cb = j->on_msg;
    if (!cb)
        return;
    va_start(ap, fmt);
    vsnprintf(buf, sizeof buf, fmt, ap);
    va_end(ap);
    cb(buf);
}

/* The first failure of a run is its reason: later ones do not overwrite it. */
void gt_fail(gt_job *j, const char *fmt, ...)
{
    va_list ap;
    if (j->err[0])
        return;
    va_start(ap, fmt);
    vsnprintf(j->err, GT_ERRLEN, fmt, ap);
    va_end(ap);
}

/* done = bytes of the current step; reported only when the percentage moves. While the job
 * runs the figure stops at 99; gt_start reports 100 when the job has finished well. */
void gt_progress(gt_job *j, int64_t done)
{
    int64_t cur = j->base + done, all = j->total;
    int pc = all > 0 ? (int)(cur * 100 / all) : 0;
    if (pc > 99)
        pc = 99;
    if (pc < 0)
        pc = 0;
    if (cur > all && all > 0)
        cur = all;
    if (pc == j->last_percent)
        return;
    j->last_percent = pc;
    if (j->on_prog)
        j->on_prog(pc, cur, all);
}

/* ---------- running tools ---------- */

int gt_have_tool(const char *tool)
{
    const char *path = getenv("PATH");
    char buf[4096];
    if (strchr(tool, '/'))
        return access(tool, X_OK) == 0;
    if (!path)
        path = "/usr/local/bin:/usr/bin:/bin";
    while (*path) {
        size_t n = strcspn(path, ":");
        if (n && n < sizeof buf - strlen(tool) - 2) {
            memcpy(buf, path, n);
            buf[n] = '/';
            strcpy(buf + n + 1, tool);
            if (access(buf, X_OK) == 0)
                return 1;
        }
        path += n;
        if (*path == ':')
            path++;
    }
    return 0;
}

static char **make_env(char *const extra[])
{
    size_t n = 0, m = 0, i, k;
    char **env;
    while (environ[n])
        n++;
    while (extra && extra[m])
        m++;
    env = calloc(n + m + 1, sizeof *env);
    if (!env)
        return NULL;
    for (i = 0, k = 0; i < n; i++) {
        size_t x, key = strcspn(environ[i], "=");
        int overridden = 0;
        for (x = 0; x < m; x++)
            if (!strncmp(environ[i], extra[x], key) && extra[x][key] == '=')
                overridden = 1;
        if (!overridden)
            env[k++] = environ[i];
    }
    for (i = 0; i < m; i++)
        env[k++] = extra[i];
    env[k] = NULL;
    return env;
}

static int spawn(char *const argv[], char *const extra_env[], int out_fd, int err_fd, pid_t *pid)
{
    posix_spawn_file_actions_t fa;
    posix_spawnattr_t at;
    sigset_t none, def;
    char **env = make_env(extra_env);
    int rc;
    if (!env)
        return ENOMEM;
    posix_spawn_file_actions_init(&fa);
    posix_spawn_file_actions_addopen(&fa, 0, "/dev/null", O_RDONLY, 0);
    posix_spawn_file_actions_adddup2(&fa, out_fd, 1);
    posix_spawn_file_actions_adddup2(&fa, err_fd, 2);
    posix_spawnattr_init(&at);
    sigemptyset(&none);
    sigemptyset(&def);
    sigaddset(&def, SIGPIPE);
    sigaddset(&def, SIGTERM);
    sigaddset(&def, SIGINT);
    sigaddset(&def, SIGHUP);
    sigaddset(&def, SIGQUIT);
    sigaddset(&def, SIGCHLD);
    posix_spawnattr_setsigmask(&at, &none);
    posix_spawnattr_setsigdefault(&at, &def);
    posix_spawnattr_setpgroup(&at, 0);
    posix_spawnattr_setflags(&at, POSIX_SPAWN_SETPGROUP | POSIX_SPAWN_SETSIGMASK | POSIX_SPAWN_SETSIGDEF);
    rc = posix_spawnp(pid, argv[0], &fa, &at, argv, env);
    posix_spawnattr_destroy(&at);
    posix_spawn_file_actions_destroy(&fa);
    free(env);
    return rc;
}

static int64_t now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (int64_t)ts.tv_sec * 1000 + ts.tv_nsec / 1000000;
}

static int looks_like_error(const char *l)
{
    return strstr(l, "ERR") || strstr(l, "rror") || strstr(l, "No such") || strstr(l, "annot ") ||
           strstr(l, "nvalid") || strstr(l, "failed");
}

/* One finished output line: text after the last '\r' (tools redraw status lines with it). */
static void emit_line(gt_job *j, char *line, char *last, char *lasterr)
{
    char *s, *e;
    size_t n = strlen(line);
    while (n && (line[n - 1] == '\r' || line[n - 1] == ' ' || line[n - 1] == '\t'))
        line[--n] = 0;
    s = strrchr(line, '\r');
    s = s ? s + 1 : line;
    while (*s == ' ' || *s == '\t')
        s++;
    e = s + strlen(s);
    if (e == s)
        return;
    snprintf(last, 512, "%s", s);
    if (looks_like_error(s))
        snprintf(lasterr, 512, "%s", s);
    gt_message(j, "%s", s);
}

/* Runs argv[0] with its output forwarded line by line to the message callback, and progress
 * taken from the size of watch (a file or a folder) against j->total. Returns a GT_ code. */
int gt_run(gt_job *j, char *const argv[], char *const extra_env[], const char *watch)
{
    int fds[2], rc, st = 0, i;
    pid_t pid = 0;
    char line[2048], last[512] = "", lasterr[512] = "", cmd[1024];
    size_t ll = 0, cl = 0;
    int64_t stop_at = 0, next_poll = 0;

    if (j->stop)
        return GT_ERR_STOPPED;
    if (!gt_have_tool(argv[0])) {
        gt_fail(j, "%s: the tool '%s' is not installed", j->name, argv[0]);
        return GT_ERR_TOOL;
    }
    for (i = 0; argv[i] && cl < sizeof cmd - 1; i++)
        cl += (size_t)snprintf(cmd + cl, sizeof cmd - cl, i ? " %s" : "%s", argv[i]);
    gt_message(j, "%s", cmd);

    if (pipe2(fds, O_CLOEXEC) != 0) {
        gt_fail(j, "%s: cannot make a pipe: %s", j->name, strerror(errno));
        return GT_ERR_IO;
    }
    pthread_mutex_lock(&j->lock);
    if (j->stop) {
        pthread_mutex_unlock(&j->lock);
        close(fds[0]);
        close(fds[1]);
        return GT_ERR_STOPPED;
    }
    rc = spawn(argv, extra_env, fds[1], fds[1], &pid);
    if (rc == 0)
        j->pid = pid;
    pthread_mutex_unlock(&j->lock);
    close(fds[1]);
    if (rc != 0) {
        close(fds[0]);
        gt_fail(j, "%s: cannot start %s: %s", j->name, argv[0], strerror(rc));
        return GT_ERR_TOOL;
    }

    for (;;) {
        struct pollfd pfd;
        int r;
        int64_t t;
        pfd.fd = fds[0];
        pfd.events = POLLIN;
        pfd.revents = 0;
        r = poll(&pfd, 1, 300);
        if (r > 0) {
            char buf[4096];
            ssize_t n = read(fds[0], buf, sizeof buf);
            ssize_t k;
            if (n < 0 && errno == EINTR)
                continue;
            if (n <= 0)
                break;
            for (k = 0; k < n; k++) {
                if (buf[k] == '\n') {
                    line[ll] = 0;
                    emit_line(j, line, last, lasterr);
                    ll = 0;
                } else if (ll < sizeof line - 1) {
                    line[ll++] = buf[k];
                }
            }
        } else if (r < 0 && errno != EINTR) {
            break;
        }
        t = now_ms();
        if (watch && t >= next_poll) {
            gt_progress(j, gt_tree_size(watch));
            next_poll = t + 300;
        }
        if (j->stop) {
            if (!stop_at)
                stop_at = t;
            else if (t - stop_at > 3000)
                kill(-pid, SIGKILL);
        }
    }
    if (ll) {
        line[ll] = 0;
        emit_line(j, line, last, lasterr);
    }
    close(fds[0]);
    while (waitpid(pid, &st, 0) < 0 && errno == EINTR)
        ;
    pthread_mutex_lock(&j->lock);
    j->pid = 0;
    pthread_mutex_unlock(&j->lock);
    if (watch)
        gt_progress(j, gt_tree_size(watch));

    if (j->stop) {
        gt_fail(j, "%s: stopped", j->name);
        return GT_ERR_STOPPED;
    }
    if (WIFEXITED(st) && WEXITSTATUS(st) == 0)
        return GT_OK;
    if (WIFSIGNALED(st))
        gt_fail(j, "%s: %s ended by signal %d: %s", j->name, argv[0], WTERMSIG(st),
                lasterr[0] ? lasterr : last);
    else
        gt_fail(j, "%s: %s failed (exit %d): %s", j->name, argv[0], WEXITSTATUS(st),
                lasterr[0] ? lasterr : last);
    return GT_ERR_FAILED;
}

/* Runs a command and returns what it wrote to standard output (stderr is dropped). */
char *gt_capture(char *const argv[], int *status)
{
    int fds[2], devnull, rc, st = 0;
    pid_t pid;
    size_t len = 0, cap = 8192;
    char *out;
    *status = -1;
    if (!gt_have_tool(argv[0]))
        return NULL;
    if (pipe2(fds, O_CLOEXEC) != 0)
        return NULL;
    devnull = open("/dev/null", O_WRONLY | O_CLOEXEC);
    rc = spawn(argv, NULL, fds[1], devnull >= 0 ? devnull : fds[1], &pid);
    close(fds[1]);
    if (devnull >= 0)
        close(devnull);
    if (rc != 0) {
        close(fds[0]);
        return NULL;
    }
    out = malloc(cap);
    for (;;) {
        ssize_t n;
        if (out && len + 4096 + 1 > cap) {
            char *o = realloc(out, cap * 2);
            if (!o) {
                free(out);
                out = NULL;
            } else {
                out = o;
                cap *= 2;
            }
        }
        if (!out) {
            char sink[4096];
            n = read(fds[0], sink, sizeof sink);
        } else {
            n = read(fds[0], out + len, 4096);
        }
        if (n < 0 && errno == EINTR)
            continue;
        if (n <= 0)
            break;
        if (out)
            len += (size_t)n;
    }
    close(fds[0]);
    while (waitpid(pid, &st, 0) < 0 && errno == EINTR)
        ;
    *status = (WIFEXITED(st)) ? WEXITSTATUS(st) : -1;
    if (out)
        out[len] = 0;
    return out;
}

/* ---------- Start / Stop ---------- */

struct run_ctx {
    gt_job *job;
    int (*body)(gt_job *, void *);
    void *arg;
    int rc;
};

static void *worker(void *p)
{
    struct run_ctx *c = p;
    c->rc = c->body(c->job, c->arg);
    return NULL;
}

/* Runs body on a worker thread and waits for it; reports 100 % and the end through the
 * callbacks, and returns the job's code. A second Start of the same job while one runs is
 * refused with GT_ERR_BUSY (and no callback, so the running job's listener is not confused).
 * per_call: use prog/done_cb for this run instead of the registered callbacks. */
int gt_start(gt_job *j, int (*body)(gt_job *, void *), void *arg, int per_call, gt_prog_cb prog,
             gt_done_cb done_cb)
{
    struct run_ctx c;
    pthread_t th;
    gt_done_cb done;

    pthread_mutex_lock(&j->lock);
    if (j->busy) {
        pthread_mutex_unlock(&j->lock);
        return GT_ERR_BUSY;
    }
    j->busy = 1;
    if (per_call) {
        /* callbacks handed to this Start call only (BD image from folder) */
        j->on_prog = prog;
        j->on_done = done_cb;
    }
    j->stop = 0;
    j->pid = 0;
    j->err[0] = 0;
    j->total = 0;
    j->base = 0;
    j->last_percent = -1;
    pthread_mutex_unlock(&j->lock);

    c.job = j;
    c.body = body;
    c.arg = arg;
    c.rc = GT_ERR_IO;
    if (pthread_create(&th, NULL, worker, &c) == 0)
        pthread_join(th, NULL);
    else
        worker(&c);

    if (c.rc == GT_OK) {
        if (j->on_prog)
            j->on_prog(100, j->total, j->total);
        gt_message(j, "%s: finished", j->name);
    } else {
        if (c.rc == GT_ERR_STOPPED)
            gt_fail(j, "%s: stopped", j->name);
        gt_fail(j, "%s: failed (code %d)", j->name, c.rc);
        gt_message(j, "%s", j->err);
    }
    done = j->on_done;
    pthread_mutex_lock(&j->lock);
    j->busy = 0;
    j->pid = 0;
    pthread_mutex_unlock(&j->lock);
    if (done)
        done(c.rc);
    return c.rc;
}

/* Ends the running child of this job (TERM to its process group, KILL three seconds later)
 * and keeps the job from starting further steps. Returns 0, also when nothing was running. */
int gt_stop(gt_job *j)
{
    pthread_mutex_lock(&j->lock);
    if (j->busy) {
        j->stop = 1;
        if (j->pid > 0)
            kill(-j->pid, SIGTERM);
    }
    pthread_mutex_unlock(&j->lock);
    return 0;
}

/* ---------- parts the DVD and BD jobs share ---------- */

char *gt_file_arg(const char *p)
{
    char *s = malloc(strlen(p) + 6);
    if (s) {
        strcpy(s, "file:");
        strcat(s, p);
    }
    return s;
}

int gt_make_parent(gt_job *j, const char *file)
{
    char *d = gt_dirname(file);
    int rc = (d && gt_mkdirs(d) == 0) ? GT_OK : GT_ERR_IO;
    if (rc != GT_OK)
        gt_fail(j, "%s: cannot make the folder %s", j->name, d ? d : file);
    free(d);
    return rc;
}

void gt_parent_if_named(char **p, const char *name)
{
    if (!strcasecmp(gt_basename(*p), name)) {
        char *parent = gt_dirname(*p);
        free(*p);
        *p = parent;
    }
}

void gt_read_list(gt_list *a, int32_t n, const uint16_t *out, const uint16_t **src, int32_t flag)
{
    int i;
    memset(a, 0, sizeof *a);
    a->out = gt_path(out);
    a->flag = flag;
    if (n > 0 && src) {
        a->src = calloc((size_t)n, sizeof *a->src);
        if (a->src) {
            a->n = n;
            for (i = 0; i < n; i++)
                a->src[i] = gt_path(src[i]);
        }
    }
    if (a->out)
        gt_strip_slashes(a->out);
}

void gt_free_list(gt_list *a)
{
    int i;
    for (i = 0; i < a->n; i++)
        free(a->src[i]);
    free(a->src);
    free(a->out);
}

int gt_check_sources(gt_job *j, gt_list *a)
{
    int i;
    if (!a->out || !a->out[0]) {
        gt_fail(j, "%s: no output named", j->name);
        return GT_ERR_ARGS;
    }
    if (a->n <= 0) {
        gt_fail(j, "%s: no sources given", j->name);
        return GT_ERR_ARGS;
    }
    for (i = 0; i < a->n; i++) {
        if (!gt_is_file(a->src[i])) {
            gt_fail(j, "%s: source not found: %s", j->name, a->src[i] ? a->src[i] : "(null)");
            return GT_ERR_ARGS;
        }
        j->total += gt_file_size(a->src[i]);
    }
    return GT_OK;
}

typedef struct image_args {
    char *folder;
    char *out;
    const char *sub;
    const char *label;
    const char *const *opts;
} image_args;

static int image_body(gt_job *j, void *arg)
{
    image_args *a = arg;
    char *argv[16], *inner, *label;
    int rc, i, k = 0;
    if (!a->folder || !a->folder[0] || !a->out || !a->out[0]) {
        gt_fail(j, "%s: folder and image file must both be named", j->name);
        return GT_ERR_ARGS;
    }
    gt_strip_slashes(a->folder);
    gt_parent_if_named(&a->folder, a->sub);
    inner = gt_join(a->folder, a->sub);
    if (!inner || !gt_is_dir(inner)) {
        gt_fail(j, "%s: no %s folder in %s", j->name, a->sub, a->folder);
        free(inner);
        return GT_ERR_ARGS;
    }
    free(inner);
    rc = gt_make_parent(j, a->out);
    if (rc != GT_OK)
        return rc;
    j->total = gt_tree_size(a->folder);
    label = gt_volume_label(a->folder, a->label);
    gt_message(j, "%s: %s into %s", j->name, a->folder, a->out);
    gt_progress(j, 0);
    argv[k++] = "genisoimage";
    for (i = 0; a->opts[i] && k < 10; i++)
        argv[k++] = (char *)a->opts[i];
    argv[k++] = "-V";
    argv[k++] = label ? label : (char *)a->label;
    argv[k++] = "-o";
    argv[k++] = a->out;
    argv[k++] = a->folder;
    argv[k] = NULL;
    rc = gt_run(j, argv, NULL, a->out);
    free(label);
    if (rc != GT_OK)
        unlink(a->out);
    return rc;
}

int gt_start_image(gt_job *j, const uint16_t *folder, const uint16_t *out, const char *sub,
                   const char *label, const char *const opts[], int per_call, gt_prog_cb prog,
                   gt_done_cb done_cb)
{
    image_args a;
    int rc;
    a.folder = gt_path(folder);
    a.out = gt_path(out);
    a.sub = sub;
    a.label = label;
    a.opts = opts;
    rc = gt_start(j, image_body, &a, per_call, prog, done_cb);
    free(a.folder);
    free(a.out);
    return rc;
}
