/*
 * Stand-in for the native probe core WolfCorePC.dll: the two entry points the user interface
 * imports (WolfSenseUserInterface/src/WolfCoreProcessor.cs), GWSS_Call(BSTR command, ref BSTR reply) and
 * GWSS_Read(ref BSTR readings). Commands come in the form written at the top of
 * Utilities/src/Function.cs, replies go out in the form at the top of Utilities/src/Response.cs.
 * This file holds the text and BSTR plumbing, the registry under Mono, the timer thread, and the
 * System and global commands.
 */
#define _GNU_SOURCE
#include "core.h"
#include <ctype.h>
#include <errno.h>
#include <locale.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/sysinfo.h>
#include <sys/time.h>
#include <unistd.h>

pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_once_t g_once = PTHREAD_ONCE_INIT;
static locale_t g_clocale;
static int g_debuglog = 0;
static int g_volume = 50;
static char g_serial[32] = "", g_appversion[32] = "";

/* ---------------------------------------------------------------- text */

void bput(Buf *b, const char *s)
{
	size_t l = strlen(s);
	if (b->n + l + 1 > b->cap) {
		b->cap = (b->n + l + 1) * 2 + 256;
		b->s = realloc(b->s, b->cap);
	}
	memcpy(b->s + b->n, s, l + 1);
	b->n += l;
}

void bprintf(Buf *b, const char *fmt, ...)
{
	char tmp[1024];
	va_list a;
	va_start(a, fmt);
	vsnprintf(tmp, sizeof tmp, fmt, a);
	va_end(a);
	bput(b, tmp);
}

void bxml(Buf *b, const char *s)
{
	char one[2] = { 0, 0 };
	for (; *s; s++) {
		switch (*s) {
		case '&': bput(b, "&amp;"); break;
		case '<': bput(b, "&lt;"); break;
		case '>': bput(b, "&gt;"); break;
		case '"': bput(b, "&quot;"); break;
		default: one[0] = *s; bput(b, one);
		}
	}
}

void bfree(Buf *b)
{
	free(b->s);
	b->s = NULL;
	b->n = b->cap = 0;
}

void fmt_time(char *out, size_t n, double t, const char *fmt)
{
	time_t s = (time_t)t;
	struct tm tm;
	localtime_r(&s, &tm);
	strftime(out, n, fmt, &tm);
}

double now_seconds(void)
{
	struct timeval tv;
	gettimeofday(&tv, NULL);
	return tv.tv_sec + tv.tv_usec / 1e6;
}

/* ---------------------------------------------------------------- BSTR, UTF-16 <-> UTF-8 */

static char *from_bstr(const uint16_t *w)
{
	uint32_t bytes = ((const uint32_t *)w)[-1];
	size_t n = bytes / 2, i;
	char *out = malloc(n * 3 + 1), *o = out;
	for (i = 0; i < n; i++) {
		uint32_t c = w[i];
		if (c >= 0xD800 && c < 0xDC00 && i + 1 < n) {
			c = 0x10000 + ((c - 0xD800) << 10) + (w[++i] - 0xDC00);
		}
		if (c < 0x80) *o++ = (char)c;
		else if (c < 0x800) { *o++ = 0xC0 | (c >> 6); *o++ = 0x80 | (c & 0x3F); }
		else if (c < 0x10000) { *o++ = 0xE0 | (c >> 12); *o++ = 0x80 | ((c >> 6) & 0x3F); *o++ = 0x80 | (c & 0x3F); }
		else { *o++ = 0xF0 | (c >> 18); *o++ = 0x80 | ((c >> 12) & 0x3F); *o++ = 0x80 | ((c >> 6) & 0x3F); *o++ = 0x80 | (c & 0x3F); }
	}
	*o = 0;
	return out;
}

/* malloc(4 + 2n + 2): the byte length, the UTF-16LE text, a 0; the pointer past the length. */
static void *to_bstr(const char *s)
{
	size_t l = strlen(s), n = 0;
	uint8_t *p = malloc(4 + 4 * l + 2);
	uint16_t *w = (uint16_t *)(p + 4);
	const unsigned char *u = (const unsigned char *)s;
	while (*u) {
		uint32_t c = *u++;
		if (c >= 0xF0) { c = ((c & 7) << 18) | ((u[0] & 0x3F) << 12) | ((u[1] & 0x3F) << 6) | (u[2] & 0x3F); u += 3; }
		else if (c >= 0xE0) { c = ((c & 15) << 12) | ((u[0] & 0x3F) << 6) | (u[1] & 0x3F); u += 2; }
		else if (c >= 0xC0) { c = ((c & 31) << 6) | (u[0] & 0x3F); u += 1; }
		if (c >= 0x10000) { c -= 0x10000; w[n++] = 0xD800 + (c >> 10); w[n++] = 0xDC00 + (c & 0x3FF); }
		else w[n++] = (uint16_t)c;
	}
	w[n] = 0;
	*(uint32_t *)p = (uint32_t)(2 * n);
	return w;
}

/* ---------------------------------------------------------------- command scanner */

static void unescape(char *s)
{
	static const char *ent[] = { "&amp;", "&", "&lt;", "<", "&gt;", ">", "&quot;", "\"", "&apos;", "'" };
	char *o = s;
	while (*s) {
		int k, done = 0;
		if (*s == '&') {
			for (k = 0; k < 10; k += 2) {
				size_t l = strlen(ent[k]);
				if (strncmp(s, ent[k], l) == 0) { *o++ = ent[k + 1][0]; s += l; done = 1; break; }
			}
			if (!done && s[1] == '#') {
				long c = (s[2] == 'x') ? strtol(s + 3, NULL, 16) : strtol(s + 2, NULL, 10);
				char *e = strchr(s, ';');
				if (e && c > 0 && c < 0x80) { *o++ = (char)c; s = e + 1; done = 1; }
			}
		}
		if (!done) *o++ = *s++;
	}
	*o = 0;
}

/* The value of attribute name in the tag that starts at tag (up to its '>'). */
static int attr(const char *tag, const char *name, char *out, size_t n)
{
	const char *end = strchr(tag, '>'), *p = tag;
	size_t l = strlen(name);
	while ((p = strstr(p, name)) && (!end || p < end)) {
		if (isspace((unsigned char)p[-1]) && p[l] == '=' && (p[l + 1] == '"' || p[l + 1] == '\'')) {
			const char *v = p + l + 2, *e = strchr(v, p[l + 1]);
			size_t k = e ? (size_t)(e - v) : 0;
			if (k >= n) k = n - 1;
			memcpy(out, v, k);
			out[k] = 0;
			unescape(out);
			return 1;
		}
		p += l;
	}
	return 0;
}

static int parse_cmd(const char *s, Cmd *c)
{
	const char *p = strstr(s, "<CALL");
	memset(c, 0, sizeof *c);
	if (!p || !attr(p, "system", c->system, sizeof c->system) || !attr(p, "method", c->method, sizeof c->method))
		return 0;
	while ((p = strstr(p + 1, "<P ")) && c->np < MAXPARAMS) {
		const char *v = strchr(p, '>'), *e;
		if (!v) break;
		attr(p, "name", c->name[c->np], sizeof c->name[0]);
		if (v[-1] == '/') { c->value[c->np++] = strdup(""); continue; }
		e = strstr(++v, "</P>");
		if (!e) break;
		c->value[c->np] = strndup(v, e - v);
		unescape(c->value[c->np++]);
	}
	return 1;
}

const char *pstr(Cmd *c, const char *name, const char *def)
{
	int i;
	for (i = 0; i < c->np; i++)
		if (strcasecmp(c->name[i], name) == 0) return c->value[i];
	return def;
}

int phas(Cmd *c, const char *name) { return pstr(c, name, NULL) != NULL; }

/* A path parameter: the interface passes Windows paths, whose backslashes become '/'. */
const char *ppath(Cmd *c, const char *name)
{
	static char buf[1024];
	char *p;
	snprintf(buf, sizeof buf, "%s", pstr(c, name, ""));
	for (p = buf; *p; p++) if (*p == '\\') *p = '/';
	return buf;
}

int pint(Cmd *c, const char *name, int def)
{
	const char *v = pstr(c, name, NULL);
	return (v && *v) ? (int)strtod(v, NULL) : def;
}

double pdbl(Cmd *c, const char *name, double def)
{
	const char *v = pstr(c, name, NULL);
	return (v && *v) ? strtod(v, NULL) : def;
}

int pbool(Cmd *c, const char *name, int def)
{
	const char *v = pstr(c, name, NULL);
	if (!v || !*v) return def;
	return strcasecmp(v, "true") == 0 || atoi(v) != 0;
}

/* ---------------------------------------------------------------- reply */

void rdata(Reply *r, const char *name, const char *fmt, ...)
{
	char tmp[2048];
	va_list a;
	va_start(a, fmt);
	vsnprintf(tmp, sizeof tmp, fmt, a);
	va_end(a);
	bprintf(&r->data, "<DATA name=\"%s\">", name);
	bxml(&r->data, tmp);
	bput(&r->data, "</DATA>");
}

void rcsv(Reply *r, const char *item)
{
	if (r->csv.n) bput(&r->csv, ",");
	bxml(&r->csv, item);
}

void rerr(Reply *r, const char *fmt, ...)
{
	va_list a;
	va_start(a, fmt);
	vsnprintf(r->err, sizeof r->err, fmt, a);
	va_end(a);
}

static char *reply_text(Reply *r)
{
	Buf b = { 0 };
	if (r->err[0]) {
		bput(&b, "<REPLY result=\"error\" message=\"");
		bxml(&b, r->err);
		bput(&b, "\" />");
	} else {
		bput(&b, "<REPLY result=\"ok\">");
		if (r->data.n) bput(&b, r->data.s);
		if (r->csv.n) { bput(&b, "<CSV>"); bput(&b, r->csv.s); bput(&b, "</CSV>"); }
		if (r->st.n) { bput(&b, "<STRUCT>"); bput(&b, r->st.s); bput(&b, "</STRUCT>"); }
		bput(&b, "</REPLY>");
	}
	bfree(&r->data);
	bfree(&r->csv);
	bfree(&r->st);
	return b.s;
}

/* ---------------------------------------------------------------- registry under Mono */

static void reg_file(const char *key, char *path, size_t n)
{
	const char *home = getenv("HOME");
	char *p;
	/* a key that starts with '\' is taken from HKCU itself, any other from WolfCore's */
	snprintf(path, n, "%s/.mono/registry/CurrentUser/%s%s", home ? home : "/tmp", key[0] == '\\' ? "" : "software/prinerex/wolfcore/", key);
	for (p = path + strlen(path) - strlen(key); *p; p++)
		*p = (*p == '\\') ? '/' : tolower((unsigned char)*p);
	if (p > path && p[-1] == '/') p[-1] = 0;
}

static char *read_file(const char *path)
{
	FILE *f = fopen(path, "rb");
	char *s;
	long l;
	if (!f) return NULL;
	fseek(f, 0, SEEK_END);
	l = ftell(f);
	fseek(f, 0, SEEK_SET);
	s = malloc(l + 1);
	s[fread(s, 1, l, f)] = 0;
	fclose(f);
	return s;
}

int reg_get(const char *key, const char *item, char *out, size_t n)
{
	char path[1024], *xml, *p, nm[128];
	int found = 0;
	reg_file(key, path, sizeof path);
	strcat(path, "/values.xml");
	if (!(xml = read_file(path))) return 0;
	for (p = xml; (p = strstr(p, "<value ")); p++) {
		if (attr(p, "name", nm, sizeof nm) && strcasecmp(nm, item) == 0) {
			char *v = strchr(p, '>'), *e = v ? strstr(v, "</value>") : NULL;
			size_t k = (v && e) ? (size_t)(e - v - 1) : 0;
			if (k >= n) k = n - 1;
			if (v) memcpy(out, v + 1, k);
			out[k] = 0;
			unescape(out);
			found = 1;
			break;
		}
	}
	free(xml);
	return found;
}

/* Rewrites values.xml with the item set, the way Mono writes it: <value name type>text</value>. */
void reg_set(const char *key, const char *item, const char *type, const char *value)
{
	char path[1024], file[1100], tmp[1100], nm[128], *xml, *p, *q;
	Buf b = { 0 };
	FILE *f;
	reg_file(key, path, sizeof path);
	for (p = path + 1; *p; p++)
		if (*p == '/') { *p = 0; mkdir(path, 0755); *p = '/'; }
	mkdir(path, 0755);
	snprintf(file, sizeof file, "%s/values.xml", path);
	snprintf(tmp, sizeof tmp, "%s/values.xml.%d", path, (int)getpid());
	bput(&b, "<values>\n");
	if ((xml = read_file(file))) {
		for (p = xml; (p = strstr(p, "<value ")); p = q) {
			q = strstr(p, "</value>");
			if (!q) break;
			q += 8;
			if (attr(p, "name", nm, sizeof nm) && strcasecmp(nm, item) == 0) continue;
			*q = 0;
			bput(&b, p);
			bput(&b, "\n");
			*q = '\n';
		}
		free(xml);
	}
	bput(&b, "<value name=\"");
	bxml(&b, item);
	bprintf(&b, "\"\ntype=\"%s\">", type);
	bxml(&b, value);
	bput(&b, "</value>\n</values>\n");
	if ((f = fopen(tmp, "w"))) {
		fputs(b.s, f);
		fclose(f);
		rename(tmp, file);
	}
	bfree(&b);
}

/* ---------------------------------------------------------------- System and global */

static int system_command(Cmd *c, Reply *r)
{
	const char *m = c->method;
	struct sysinfo si;
	if (!strcasecmp(m, "GetVersion")) {
		rdata(r, "VERSION", "%s", "WolfCorePC stand-in 2.1");
		rdata(r, "COMMSETVERSION", "%s", "2.1");
		rdata(r, "ProbeLibrary", "%s", "simulated and BLE probes");
	} else if (!strcasecmp(m, "GetRegistryValue")) {
		char v[1024];
		if (!reg_get(pstr(c, "key", ""), pstr(c, "item", ""), v, sizeof v))
			rerr(r, "No value %s", pstr(c, "item", ""));
		else rdata(r, "value", "%s", v);
	} else if (!strcasecmp(m, "SetRegistryValue")) {
		const char *t = pstr(c, "type", "string");
		reg_set(pstr(c, "key", ""), pstr(c, "item", ""), strcasecmp(t, "int") ? "string" : "int", pstr(c, "value", ""));
	} else if (!strcasecmp(m, "GetStatus") || !strcasecmp(m, "RefreshBatteryInfo")) {
		/* this machine runs on mains power and has no battery */
		rdata(r, "batterypercent", "%d", 100);
		rdata(r, "batterystate", "%d", 3);   /* 3: on mains (charging) */
		rdata(r, "batteryvoltage", "%.2f", 0.0);
		sysinfo(&si);
		rdata(r, "ramfree", "%lu", (unsigned long)(si.freeram * si.mem_unit / 1024));   /* KB */
	} else if (!strcasecmp(m, "SetUnitSerialNumber")) {
		snprintf(g_serial, sizeof g_serial, "%s", pstr(c, "serial", pstr(c, "value", c->np ? c->value[0] : "")));
	} else if (!strcasecmp(m, "SetWolfSenseVersion")) {
		snprintf(g_appversion, sizeof g_appversion, "%s", c->np ? c->value[0] : "");
	} else if (!strcasecmp(m, "SetVolumeLevel")) {
		g_volume = pint(c, "level", g_volume);
	} else if (!strcasecmp(m, "memorytest")) {
		/* write and read back a test file at the location, timed in ms */
		const char *loc = pstr(c, "location", "");
		char buf[4096];
		double t0 = now_seconds(), t1;
		int i, ok = 1;
		FILE *f = fopen(loc, "wb");
		memset(buf, 0x5A, sizeof buf);
		if (!f) { rerr(r, "Can not write %s", loc); return 1; }
		for (i = 0; i < 256; i++) ok &= fwrite(buf, 1, sizeof buf, f) == sizeof buf;
		fclose(f);
		t1 = now_seconds();
		f = fopen(loc, "rb");
		for (i = 0; f && i < 256; i++) ok &= fread(buf, 1, sizeof buf, f) == sizeof buf;
		if (f) fclose(f);
		if (!ok) { rerr(r, "Memory test failed at %s", loc); return 1; }
		rdata(r, "interval", "%.0f", (t1 - t0) * 1000);
		rdata(r, "count", "%.0f", (now_seconds() - t1) * 1000);
	} else if (!strcasecmp(m, "SetBatteryDetails")) {
		/* no battery here: the details are taken and not used */
	} else return 0;
	return 1;
}

/* ---------------------------------------------------------------- timer thread */

static void watchtime(double t)
{
	static int last = -1;
	time_t s = (time_t)t;
	struct tm tm;
	char v[16];
	localtime_r(&s, &tm);
	if (tm.tm_min == last) return;
	last = tm.tm_min;
	snprintf(v, sizeof v, "%d", tm.tm_mday); reg_set("WATCHTIME", "day", "int", v);
	snprintf(v, sizeof v, "%d", tm.tm_mon + 1); reg_set("WATCHTIME", "month", "int", v);
	snprintf(v, sizeof v, "%d", tm.tm_year + 1900); reg_set("WATCHTIME", "year", "int", v);
	snprintf(v, sizeof v, "%d", tm.tm_hour); reg_set("WATCHTIME", "hour", "int", v);
	snprintf(v, sizeof v, "%d", tm.tm_min); reg_set("WATCHTIME", "minute", "int", v);
}

/* Four times a second: a log row when one is due; each new second the per-second work. */
static void *timer_thread(void *arg)
{
	long second = 0;
	uselocale(g_clocale);
	for (;;) {
		double t = now_seconds();
		int tick = (long)t != second;
		second = (long)t;
		pthread_mutex_lock(&g_lock);
		if (tick) {
			watchtime(t);
			stats_tick(t);
			ble_expire(t);
			oem_tick(t);
		}
		logger_tick(t, tick);
		pthread_mutex_unlock(&g_lock);
		usleep(250000);
	}
	return arg;
}

static void start(void)
{
	pthread_t th;
	g_clocale = newlocale(LC_ALL_MASK, "C", (locale_t)0);
	pthread_create(&th, NULL, timer_thread, NULL);
	pthread_detach(th);
	ble_start();
}

/* ---------------------------------------------------------------- entry points */

void GWSS_Call(const uint16_t *command, void **reply)
{
	Cmd c;
	Reply r;
	char *cmd, *text;
	int i, known = 0;
	locale_t old;
	pthread_once(&g_once, start);
	old = uselocale(g_clocale);
	memset(&r, 0, sizeof r);
	cmd = command ? from_bstr(command) : strdup("");
	if (!parse_cmd(cmd, &c)) rerr(&r, "Unreadable command");
	else {
		if (g_debuglog) fprintf(stderr, "WolfCorePC: %s\n", cmd);
		pthread_mutex_lock(&g_lock);
		if (!strcasecmp(c.system, "Probe")) known = probe_command(&c, &r);
		else if (!strcasecmp(c.system, "Logger")) known = logger_command(&c, &r);
		else if (!strcasecmp(c.system, "Statistics")) known = stats_command(&c, &r);
		else if (!strcasecmp(c.system, "Calibration")) known = calib_command(&c, &r);
		else if (!strcasecmp(c.system, "System")) known = system_command(&c, &r);
		else if (!strcasecmp(c.system, "global") && !strcasecmp(c.method, "setdebuglog")) {
			g_debuglog = pbool(&c, "enable", c.np ? atoi(c.value[0]) || !strcasecmp(c.value[0], "true") : 1);
			known = 1;
		}
		pthread_mutex_unlock(&g_lock);
		if (!known) rerr(&r, "Unknown command %s.%s", c.system, c.method);
	}
	for (i = 0; i < c.np; i++) free(c.value[i]);
	free(cmd);
	text = reply_text(&r);
	*reply = to_bstr(text);
	free(text);
	uselocale(old);
}

char *readings_xml(void);   /* probes.c */

void GWSS_Read(void **readings)
{
	char *text;
	locale_t old;
	pthread_once(&g_once, start);
	old = uselocale(g_clocale);
	pthread_mutex_lock(&g_lock);
	text = readings_xml();
	pthread_mutex_unlock(&g_lock);
	*readings = to_bstr(text);
	free(text);
	uselocale(old);
}
