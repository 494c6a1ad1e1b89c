/*
 * Stand-in for the BLE link of the native core WolfCorePC.dll: the probes that the BLE server
 * (WolfSenseBLEServer) serves over the named pipe "WolfSenseProbes1" become probes of the
 * core. Each message is the JSON of BLEMasterJson (Shared/BLECore/BLE_Consts.cs) followed by a 0.
 * Under Mono the pipe is a Unix socket at $TMPDIR/CoreFxPipe_WolfSenseProbes1 (TMPDIR defaults
 * to /tmp), which is where Mono's NamedPipeServerStream puts it.
 */
#define _GNU_SOURCE
#include "core.h"
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/un.h>
#include <unistd.h>

static const char *ws(const char *p)
{
	while (*p && isspace((unsigned char)*p)) p++;
	return p;
}

/* Past the JSON value at p. */
static const char *skip(const char *p)
{
	int depth = 0;
	p = ws(p);
	do {
		if (*p == '"') {
			for (p++; *p && *p != '"'; p++)
				if (*p == '\\' && p[1]) p++;
			if (*p) p++;
		} else if (*p == '{' || *p == '[') { depth++; p++; }
		else if (*p == '}' || *p == ']') { depth--; p++; }
		else if (depth == 0) {
			while (*p && *p != ',' && *p != '}' && *p != ']') p++;
		} else p++;
	} while (*p && depth > 0);
	return p;
}

/* The value of key in the object at p, or NULL. */
static const char *get(const char *p, const char *key)
{
	size_t l = strlen(key);
	p = ws(p);
	if (*p != '{') return NULL;
	for (p = ws(p + 1); *p == '"'; ) {
		int match = !strncmp(p + 1, key, l) && p[l + 1] == '"';
		p = ws(skip(p));
		if (*p != ':') return NULL;
		if (match) return ws(p + 1);
		p = ws(skip(p + 1));
		if (*p != ',') return NULL;
		p = ws(p + 1);
	}
	return NULL;
}

static void str(const char *v, char *out, size_t n)
{
	size_t k = 0;
	out[0] = 0;
	if (!v || *v != '"') return;
	for (v++; *v && *v != '"' && k + 1 < n; v++) {
		if (*v == '\\' && v[1]) v++;
		out[k++] = *v;
	}
	out[k] = 0;
}

static double num(const char *v, double def) { return (v && *v != '"') ? strtod(v, NULL) : def; }

/* Brings the BLE probes in line with one message. */
static void take_message(const char *json)
{
	const char *devs = get(json, "devices"), *d;
	int seen[MAXPROBES] = { 0 }, i;
	char serial[24], model[40], battery[16];
	for (d = devs ? ws(devs + 1) : NULL; d && *d == '{'; d = ws(skip(d)), d = (*d == ',') ? ws(d + 1) : NULL) {
		const char *data = get(d, "data"), *s;
		Probe *p = NULL;
		str(get(d, "serialNumber"), serial, sizeof serial);
		str(get(d, "model"), model, sizeof model);
		str(get(d, "battery"), battery, sizeof battery);
		for (i = 0; i < g_nprobes && !p; i++)
			if (g_probes[i].ble && !strcmp(g_probes[i].serial, serial)) p = &g_probes[i];
		if (!p && !(p = probe_add("BLE", "", BLE))) continue;
		snprintf(p->serial, sizeof p->serial, "%s", serial);
		snprintf(p->name, sizeof p->name, "%s", model[0] ? model : "DSII");
		snprintf(p->battery, sizeof p->battery, "%s", battery[0] ? battery : "Unknown");
		p->bypass = 1;
		p->seen = now_seconds();
		seen[p - g_probes] = 1;
		for (s = data ? ws(data + 1) : NULL; s && *s == '{'; s = ws(skip(s)), s = (*s == ',') ? ws(s + 1) : NULL) {
			int code = (int)num(get(s, "code"), -1), unit = (int)num(get(s, "unitCode"), -1), k;
			if (code < 0) continue;
			for (k = 0; k < p->nch && p->ch[k].sensor != code; k++);
			if (k == p->nch) {
				if (p->nch >= MAXCH) continue;
				probe_add_chan(p, code, unit);
				readings_changed();
			}
			p->ch[k].value = num(get(s, "value"), 0);
			if (p->ch[k].stabilizing != ((int)num(get(s, "status"), 0) == 7)) readings_changed();
			p->ch[k].stabilizing = (int)num(get(s, "status"), 0) == 7;
		}
	}
	for (i = g_nprobes - 1; i >= 0; i--)
		if (g_probes[i].ble && !seen[i]) probe_remove(&g_probes[i]);
}

/* The server rebuilds its pipe now and then: a probe goes when no message has named it for 15 s. */
void ble_expire(double t)
{
	int i;
	for (i = g_nprobes - 1; i >= 0; i--)
		if (g_probes[i].ble && t - g_probes[i].seen > 15) probe_remove(&g_probes[i]);
}

static void *pipe_thread(void *arg)
{
	struct sockaddr_un a;
	const char *tmp = getenv("TMPDIR");
	for (;;) {
		int fd = socket(AF_UNIX, SOCK_STREAM, 0), n;
		char buf[4096];
		Buf msg = { 0 };
		memset(&a, 0, sizeof a);
		a.sun_family = AF_UNIX;
		snprintf(a.sun_path, sizeof a.sun_path, "%s/CoreFxPipe_WolfSenseProbes1", (tmp && *tmp) ? tmp : "/tmp");
		if (fd >= 0 && connect(fd, (struct sockaddr *)&a, sizeof a) == 0) {
			while ((n = (int)read(fd, buf, sizeof buf - 1)) > 0) {
				char *p = buf, *z;
				buf[n] = 0;
				while ((z = memchr(p, 0, buf + n - p))) {
					bput(&msg, p);
					pthread_mutex_lock(&g_lock);
					take_message(msg.s);
					pthread_mutex_unlock(&g_lock);
					msg.n = 0;
					p = z + 1;
				}
				if (p < buf + n) bput(&msg, p);
			}
		}
		if (fd >= 0) close(fd);
		bfree(&msg);
		sleep(3);
	}
	return arg;
}

void ble_start(void)
{
	pthread_t th;
	pthread_create(&th, NULL, pipe_thread, NULL);
	pthread_detach(th);
}
