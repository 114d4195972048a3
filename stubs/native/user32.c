/* Stand-in for user32.dll (FindWindowA, SendMessageW) as libuser32.so.
 * Replaces Windows windows and messages: a "window" is a Unix stream socket named by its title
 * in the folder that $USER32_WINDOWS names (e.g. `socat UNIX-LISTEN:$USER32_WINDOWS/Title,fork -`).
 * FindWindowA gives a non-zero handle when <folder>/<title> is a socket, else 0.
 * SendMessageW writes to that socket over one connection kept per window (so messages arrive in
 * order; it reconnects once when the receiver has gone): WM_COPYDATA writes the cbData bytes at
 * lpData (as counted, so with the program's terminating zero); WM_CHAR writes the UTF-16 unit in
 * wParam as UTF-8 (a surrogate pair, sent as two messages, becomes one character). */
#include <pthread.h>
#include <stdio.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <sys/socket.h>
#include <sys/stat.h>
#include <sys/un.h>

#define WM_COPYDATA 0x4A
#define WM_CHAR 0x102
#define HBASE 0x1000
#define NWIN 64

struct copydata { void *dwData; int cbData; const char *lpData; };

static char wins[NWIN][sizeof(((struct sockaddr_un *)0)->sun_path)];
static int nwins;
static int fds[NWIN];
static unsigned hisurr;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static void *find(const char *cls, const char *title)
{
	const char *dir = getenv("USER32_WINDOWS");
	char path[sizeof(wins[0])];
	struct stat st;
	int i, n;

	(void)cls;
	if (!dir || !title || !*title)
		return NULL;
	n = snprintf(path, sizeof(path), "%s/%s", dir, title);
	if (n < 0 || n >= (int)sizeof(path) || stat(path, &st) || !S_ISSOCK(st.st_mode))
		return NULL;
	for (i = 0; i < nwins && strcmp(wins[i], path); i++)
		;
	if (i == NWIN)
		return NULL;
	if (i == nwins) {
		strcpy(wins[i], path);
		fds[nwins++] = -1;
	}
	return (void *)(intptr_t)(HBASE + i);
}

static int connect_to(const char *path)
{
	struct sockaddr_un a = { .sun_family = AF_UNIX };
	int fd = socket(AF_UNIX, SOCK_STREAM, 0);

	strcpy(a.sun_path, path);
	if (fd >= 0 && connect(fd, (struct sockaddr *)&a, sizeof(a))) {
		close(fd);
		fd = -1;
	}
	return fd;
}

static int send_to(void *h, const char *buf, size_t len)
{
	intptr_t i = (intptr_t)h - HBASE;
	int tries;
	ssize_t w = 0;

	if (i < 0 || i >= nwins)
		return 0;
	for (tries = 0; tries < 2; tries++) {
		if (fds[i] < 0 && (fds[i] = connect_to(wins[i])) < 0)
			return 0;
		if ((w = send(fds[i], buf, len, MSG_NOSIGNAL)) == (ssize_t)len || !len)
			return 1;
		close(fds[i]);
		fds[i] = -1;
		if (w > 0)
			return 0;
	}
	return 0;
}

static int post(void *h, int msg, int wparam, intptr_t lparam)
{
	unsigned c = (unsigned)wparam & 0xFFFF;
	char u[4];
	int n;

	if (msg == WM_COPYDATA) {
		const struct copydata *cd = (const struct copydata *)lparam;
		if (!cd || cd->cbData < 0 || (cd->cbData && !cd->lpData))
			return 0;
		return send_to(h, cd->lpData, cd->cbData);
	}
	if (msg != WM_CHAR)
		return 0;
	if (c >= 0xD800 && c < 0xDC00) {
		hisurr = c;
		return 0;
	}
	if (c >= 0xDC00 && c < 0xE000) {
		if (!hisurr)
			return 0;
		c = 0x10000 + ((hisurr - 0xD800) << 10) + (c - 0xDC00);
	}
	hisurr = 0;
	if (c < 0x80)
		u[0] = c, n = 1;
	else if (c < 0x800)
		u[0] = 0xC0 | c >> 6, u[1] = 0x80 | (c & 0x3F), n = 2;
	else if (c < 0x10000)
		u[0] = 0xE0 | c >> 12, u[1] = 0x80 | (c >> 6 & 0x3F), u[2] = 0x80 | (c & 0x3F), n = 3;
	else
		u[0] = 0xF0 | c >> 18, u[1] = 0x80 | (c >> 12 & 0x3F), u[2] = 0x80 | (c >> 6 & 0x3F),
		u[3] = 0x80 | (c & 0x3F), n = 4;
	send_to(h, u, n);
	return 0;
}

void *FindWindowA(const char *cls, const char *title)
{
	void *h;

	pthread_mutex_lock(&lock);
	h = find(cls, title);
	pthread_mutex_unlock(&lock);
	return h;
}

int SendMessageW(void *h, int msg, int wparam, intptr_t lparam)
{
	int r;

	pthread_mutex_lock(&lock);
	r = post(h, msg, wparam, lparam);
	pthread_mutex_unlock(&lock);
	return r;
}
