/*
 * Stand-in for the logger and statistics of the native core WolfCorePC.dll: timed logs,
 * snapshots and user averages appended to a location's .loc file in the form written at the top
 * of Utilities/src/Location.cs, the review copy, the always-log (WolfSafe) file that
 * WolfSenseUserInterface/src/AlwaysLogRecovery.cs reads, free memory, and the minimum, maximum and average per channel
 * (StatisticsDecode and StatisticsAlarmDecode forms) of the samples taken: one at each
 * AddToAverages, and one each interval while auto averages run.
 */
#define _GNU_SOURCE
#include "core.h"
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <sys/statvfs.h>
#include <sys/sysinfo.h>
#include <unistd.h>

#define MAXCOLS (MAXPROBES * MAXCH)
static struct {
	int logging, error, average, interval, ncols;
	char location[1024], state[256], lastlog[32], always[1024];
	double first, next, lastalways;
	int cols[MAXCOLS][4];          /* probe id, channel, sensor, unit */
	char alwayshead[4096];
} L;
static struct { int on, interval; double start; } A;   /* auto averages */

/* ---------------------------------------------------------------- the .loc file */

static int columns_now(int cols[][4])
{
	int i, j, n = 0;
	for (i = 0; i < g_nprobes; i++)
		for (j = 0; j < g_probes[i].nch; j++)
			if (g_probes[i].ch[j].enabled && n < MAXCOLS) {
				cols[n][0] = g_probes[i].id;
				cols[n][1] = j;
				cols[n][2] = g_probes[i].ch[j].sensor;
				cols[n++][3] = g_probes[i].ch[j].unit;
			}
	return n;
}

static void column_line(Buf *b, int *col)
{
	Probe *p = probe_by_id(col[0]);
	Chan *ch = p ? &p->ch[col[1]] : NULL;
	bprintf(b, "COLUMN %d,%d,%d,0,%s %s(%d)\n", col[0] * 1000 + col[2], col[3], ch ? chan_decimals(ch) : sensor_def(col[2])->decimals,
		ch ? chan_name(ch) : sensor_def(col[2])->name, unit_name(col[3]), col[0]);
}

/* 1: the file is empty or missing, 2: its columns are these, with its FIRST time; 0: other columns. */
static int location_fits(const char *path, int cols[][4], int n, double *first)
{
	FILE *f = fopen(path, "r");
	char line[1024];
	int k = 0, code, unit, fits = 1, any = 0;
	struct tm tm;
	double ms = 0;
	if (!f) return 1;
	while (fgets(line, sizeof line, f)) {
		any = 1;
		if (!strncmp(line, "FIRST ", 6)) {
			memset(&tm, 0, sizeof tm);
			sscanf(line + 6, "%d-%d-%d %d:%d:%d.%lf", &tm.tm_year, &tm.tm_mon, &tm.tm_mday, &tm.tm_hour, &tm.tm_min, &tm.tm_sec, &ms);
			tm.tm_year -= 1900;
			tm.tm_mon -= 1;
			tm.tm_isdst = -1;
			*first = mktime(&tm) + ms / 1000;
		} else if (!strncmp(line, "COLUMN ", 7)) {
			sscanf(line + 7, "%d,%d", &code, &unit);
			if (k >= n || code != cols[k][0] * 1000 + cols[k][2] || unit != cols[k][3]) fits = 0;
			k++;
		} else if (!strncmp(line, "DATA", 4)) break;
	}
	fclose(f);
	if (!any) return 1;
	return (fits && k == n) ? 2 : 0;
}

static int write_header(const char *path, int cols[][4], int n, double first)
{
	FILE *f;
	Buf b = { 0 };
	char when[32], dir[1024], *p;
	int i;
	snprintf(dir, sizeof dir, "%s", path);
	for (p = dir + 1; *p; p++)
		if (*p == '/') { *p = 0; mkdir(dir, 0755); *p = '/'; }
	if (!(f = fopen(path, "w"))) return 0;
	fmt_time(when, sizeof when, first, "%Y-%m-%d %H:%M:%S");
	bprintf(&b, "WOLFSENSE LOCATION 1\nFIRST %s.%03d\nROWS 0\nCOLUMNS %d\n", when, (int)((first - (long)first) * 1000), n);
	for (i = 0; i < n; i++) column_line(&b, cols[i]);
	bput(&b, "DATA\n");
	fputs(b.s, f);
	bfree(&b);
	return fclose(f) == 0;
}

/* One row: seconds since FIRST, then each column's value (its average since the last row). */
static int write_row(const char *path, double first, double t, int cols[][4], int n, int average)
{
	FILE *f = fopen(path, "a");
	int i;
	if (!f) return 0;
	fprintf(f, "%.3f", t - first);
	for (i = 0; i < n; i++) {
		Probe *p = probe_by_id(cols[i][0]);
		Chan *ch = p && cols[i][1] < p->nch ? &p->ch[cols[i][1]] : NULL;
		double v = NAN;
		if (ch && ch->sensor == cols[i][2] && ch->unit == cols[i][3]) {
			v = (average && ch->logn) ? ch->logsum / ch->logn : chan_value(p, cols[i][1], t, NULL);
			ch->logsum = 0;
			ch->logn = 0;
		}
		if (isnan(v)) fputs(",NaN", f);
		else fprintf(f, ",%.10g", v);
	}
	fputc('\n', f);
	return fclose(f) == 0;
}

/* Opens the location for rows of the enabled channels: a new header, or the same columns. */
static int open_location(const char *path, Reply *r, double *first)
{
	int cols[MAXCOLS][4], n = columns_now(cols), fit;
	*first = now_seconds();
	if (n == 0) { rerr(r, "No channels enabled to log."); return -1; }
	fit = location_fits(path, cols, n, first);
	if (fit == 0) { rerr(r, "The units or selected sensors differ from the data logged to this location."); return -1; }
	if (fit == 1 && !write_header(path, cols, n, *first)) { rerr(r, "Can not write %s", path); return -1; }
	return n;
}

static void log_row_now(Reply *r, const char *path, int average)
{
	int cols[MAXCOLS][4], n;
	double first, t = now_seconds();
	if ((n = open_location(path, r, &first)) < 0) return;
	columns_now(cols);
	if (!write_row(path, first, t, cols, n, average)) rerr(r, "Can not write %s", path);
	else fmt_time(L.lastlog, sizeof L.lastlog, t, "%Y-%m-%d %H:%M:%S");
}

/* The rows of the location (the last max ones with last, else the first max) copied to dest. */
static int review_copy(const char *src, const char *dest, int max, int last)
{
	FILE *f = fopen(src, "r"), *o;
	char line[8192], tmp[1100];
	long rows = 0, k = 0, skip;
	int data = 0;
	if (!f) return 0;
	while (fgets(line, sizeof line, f))
		if (data) rows++;
		else data = !strncmp(line, "DATA", 4);
	skip = (last && max > 0 && rows > max) ? rows - max : 0;
	snprintf(tmp, sizeof tmp, "%s.part", dest);
	if (!(o = fopen(tmp, "w"))) { fclose(f); return 0; }
	rewind(f);
	data = 0;
	while (fgets(line, sizeof line, f)) {
		if (!data) {
			if (!strncmp(line, "ROWS ", 5)) fprintf(o, "ROWS %ld\n", (max > 0 && rows > max) ? (long)max : rows);
			else fputs(line, o);
			data = !strncmp(line, "DATA", 4);
		} else if (k++ >= skip && (max <= 0 || k - skip <= max)) fputs(line, o);
	}
	fclose(f);
	fclose(o);
	return rename(tmp, dest) == 0;
}

/* ---------------------------------------------------------------- always log (WolfSafe) */

static void always_log(double t)
{
	extern char *readings_full_header(void);
	Buf b = { 0 };
	FILE *f;
	struct stat st;
	char when[32], *head, sig[4096] = "";
	int i, j, n = 0;
	if (!L.always[0] || t - L.lastalways < 10 || g_nprobes == 0) return;
	L.lastalways = t;
	if (stat(L.always, &st) == 0 && st.st_size > 2 * 1024 * 1024) {
		char bk[1100];
		snprintf(bk, sizeof bk, "%.*s_bk.xml", (int)strlen(L.always) - 4, L.always);
		rename(L.always, bk);
		L.alwayshead[0] = 0;
	}
	for (i = 0; i < g_nprobes; i++)   /* a header again when probes, channels, units or states change */
		for (j = 0; j < g_probes[i].nch; j++)
			if (g_probes[i].ch[j].enabled) {
				int stab;
				chan_value(&g_probes[i], j, t, &stab);
				n += snprintf(sig + n, sizeof sig - n, "%d:%d:%d:%d;", g_probes[i].id, g_probes[i].ch[j].sensor, g_probes[i].ch[j].unit, stab);
				if (n >= (int)sizeof sig) n = sizeof sig - 1;
			}
	n = 0;
	if (strcmp(sig, L.alwayshead)) {
		head = readings_full_header();
		bput(&b, head);
		bput(&b, "\n");
		free(head);
		snprintf(L.alwayshead, sizeof L.alwayshead, "%s", sig);
	}
	fmt_time(when, sizeof when, t, "%Y-%m-%dT%H:%M:%S");
	bprintf(&b, "<ROW type=\"always\" local=\"%s\">", when);
	for (i = 0; i < g_nprobes; i++)
		for (j = 0; j < g_probes[i].nch; j++)
			if (g_probes[i].ch[j].enabled) bprintf(&b, "%s%.10g", n++ ? "," : "", chan_value(&g_probes[i], j, t, NULL));
	bput(&b, "</ROW>\n");
	if ((f = fopen(L.always, "a"))) { fputs(b.s, f); fclose(f); }
	bfree(&b);
}

/* ---------------------------------------------------------------- per second */

/* 1 while a probe of an enabled channel stabilises (not bypassed): timed rows wait for it. */
static int stabilizing(double t)
{
	int i, j, stab;
	for (i = 0; i < g_nprobes; i++)
		for (j = 0; j < g_probes[i].nch; j++)
			if (g_probes[i].ch[j].enabled) {
				chan_value(&g_probes[i], j, t, &stab);
				if (stab) return 1;
			}
	return 0;
}

void logger_tick(double t, int newsecond)
{
	int i, j, hold = L.logging && stabilizing(t);
	if (hold && L.next < t) L.next = t;   /* the row waits; the next one an interval after it */
	for (i = 0; i < g_nprobes && L.logging && !hold && newsecond; i++)
		for (j = 0; j < g_probes[i].nch; j++)
			if (g_probes[i].ch[j].enabled) {
				g_probes[i].ch[j].logsum += chan_value(&g_probes[i], j, t, NULL);
				g_probes[i].ch[j].logn++;
			}
	if (L.logging && !hold && t >= L.next) {
		if (!write_row(L.location, L.first, t, L.cols, L.ncols, L.average)) {
			L.logging = 0;
			L.error = 1;
			snprintf(L.state, sizeof L.state, "Can not write to %.200s", L.location);
		} else fmt_time(L.lastlog, sizeof L.lastlog, t, "%Y-%m-%d %H:%M:%S");
		while (L.next <= t) L.next += L.interval;
	}
	always_log(t);
}

void stats_tick(double t)
{
	int i, j, minute = (int)(t / 60);
	static int lastminute = -1;
	for (i = 0; i < g_nprobes; i++)
		for (j = 0; j < g_probes[i].nch; j++) {
			Chan *ch = &g_probes[i].ch[j];
			if (lastminute >= 0 && minute != lastminute) {
				ch->minidx = (ch->minidx + 1) % 480;
				ch->minsum[ch->minidx] = ch->mincur;
				ch->minn[ch->minidx] = ch->mincurn;
				ch->mincur = 0;
				ch->mincurn = 0;
			}
			ch->mincur += chan_base_value(&g_probes[i], j, t);
			ch->mincurn++;
			if (A.on && t >= A.start + A.interval && ch->enabled)
				stats_sample(&g_probes[i], j, chan_value(&g_probes[i], j, t, NULL));
		}
	lastminute = minute;
	if (A.on && t >= A.start + A.interval) A.start = t;
}

/* The average of the last minutes, in the sensor's own unit. */
double alarm_average(Chan *ch, int minutes)
{
	double s = ch->mincur;
	int n = ch->mincurn, k;
	for (k = 0; k < minutes - 1; k++) {
		s += ch->minsum[(ch->minidx - k + 480) % 480];
		n += ch->minn[(ch->minidx - k + 480) % 480];
	}
	return n ? s / n : NAN;
}

void stats_sample(Probe *p, int i, double v)
{
	Chan *ch = &p->ch[i];
	if (ch->sn == 0 || v < ch->smin) ch->smin = v;
	if (ch->sn == 0 || v > ch->smax) ch->smax = v;
	ch->ssum = (ch->sn ? ch->ssum : 0) + v;
	ch->sn++;
}

void stats_unit_changed(Probe *p, int i, int from, int to)
{
	Chan *ch = &p->ch[i];
	double avg;
	if (ch->sn) {
		avg = ch->ssum / ch->sn;
		convert(ch->sensor, from, to, avg, &avg);
		ch->ssum = avg * ch->sn;
		convert(ch->sensor, from, to, ch->smin, &ch->smin);
		convert(ch->sensor, from, to, ch->smax, &ch->smax);
	}
}

/* ---------------------------------------------------------------- commands */

int logger_command(Cmd *c, Reply *r)
{
	const char *m = c->method, *loc = ppath(c, "location");
	double t = now_seconds();
	if (!strcasecmp(m, "StartTimedLog")) {
		int n;
		if (L.logging) { rerr(r, "The logger is already running."); return 1; }
		L.interval = pint(c, "interval", 60);
		if (L.interval < 1) L.interval = 1;
		if ((n = open_location(loc, r, &L.first)) < 0) return 1;
		snprintf(L.location, sizeof L.location, "%s", loc);
		L.ncols = columns_now(L.cols);
		L.average = pbool(c, "average", 0);
		L.logging = 1;
		L.error = 0;
		L.state[0] = 0;
		L.next = t + L.interval;
		if (stabilizing(t)) L.next = t;   /* the first row comes once the probes are stable */
		else if (!write_row(L.location, L.first, t, L.cols, L.ncols, 0)) { L.logging = 0; rerr(r, "Can not write %s", loc); }
		else fmt_time(L.lastlog, sizeof L.lastlog, t, "%Y-%m-%d %H:%M:%S");
	} else if (!strcasecmp(m, "StopLog")) L.logging = 0;
	else if (!strcasecmp(m, "SnapShotLog")) log_row_now(r, loc, pbool(c, "average", 0));
	else if (!strcasecmp(m, "LogUserAverages")) {
		int cols[MAXCOLS][4], n, i;
		double first;
		FILE *f;
		if ((n = open_location(loc, r, &first)) < 0) return 1;
		columns_now(cols);
		if (!(f = fopen(loc, "a"))) { rerr(r, "Can not write %s", loc); return 1; }
		fprintf(f, "%.3f", t - first);
		for (i = 0; i < n; i++) {
			Chan *ch = &probe_by_id(cols[i][0])->ch[cols[i][1]];
			if (ch->sn) fprintf(f, ",%.10g", ch->ssum / ch->sn);
			else fputs(",NaN", f);
		}
		fputc('\n', f);
		fclose(f);
		fmt_time(L.lastlog, sizeof L.lastlog, t, "%Y-%m-%d %H:%M:%S");
	} else if (!strcasecmp(m, "GetStatus") || !strcasecmp(m, "ClearError")) {
		if (!strcasecmp(m, "ClearError")) { L.error = 0; L.state[0] = 0; }
		rdata(r, "status", "%s", L.logging ? "logging" : L.error ? "error" : "idle");
		rdata(r, "location", "%s", L.location);
		rdata(r, "lastlog", "%s", L.lastlog);
		rdata(r, "lastlogstate", "%s", L.state);
		rdata(r, "interval", "%d", L.interval);
		rdata(r, "average", "%s", L.average ? "Interval averaged" : "Instantaneous");
	} else if (!strcasecmp(m, "SetError")) {
		L.logging = 0;
		L.error = 1;
		snprintf(L.state, sizeof L.state, "%s", pstr(c, "error", "Logger error"));
	} else if (!strcasecmp(m, "GetReviewData")) {
		if (!L.location[0]) rerr(r, "Nothing logged yet.");
		else if (!review_copy(L.location, loc, pint(c, "max", 0), pbool(c, "reviewlast", 0))) rerr(r, "Can not copy %s", L.location);
	} else if (!strcasecmp(m, "GetFreeMemory") || !strcasecmp(m, "TestFreeMemory")) {
		struct statvfs vfs;
		struct sysinfo si;
		char dir[1024], *s;
		snprintf(dir, sizeof dir, "%s", (*loc && strcmp(loc, "*")) ? loc : ".");
		if ((s = strrchr(dir, '/')) && s != dir) *s = 0;
		if (statvfs(dir, &vfs) != 0 && statvfs(".", &vfs) != 0) { rerr(r, "Can not read free space"); return 1; }
		sysinfo(&si);
		rdata(r, "memoryfree", "%llu", (unsigned long long)vfs.f_bavail * vfs.f_frsize);
		rdata(r, "memorypercentinuse", "%.0f", vfs.f_blocks ? 100.0 * (vfs.f_blocks - vfs.f_bavail) / vfs.f_blocks : 0.0);
		rdata(r, "ramfree", "%lu", (unsigned long)(si.freeram * si.mem_unit / 1024));   /* KB */
		if (!strcasecmp(m, "TestFreeMemory") && (unsigned long long)vfs.f_bavail * vfs.f_frsize < 1024 * 1024) rerr(r, "Insufficient memory.");
	} else if (!strcasecmp(m, "CheckLocation")) {
		int cols[MAXCOLS][4], n = columns_now(cols);
		double first;
		if (location_fits(loc, cols, n, &first) == 0) rerr(r, "The units or selected sensors have changed.");
	} else if (!strcasecmp(m, "SetAlwaysLogPath")) {
		snprintf(L.always, sizeof L.always, "%s", loc);
		L.alwayshead[0] = 0;
	} else if (!strcasecmp(m, "EnableProbeChecks") || !strcasecmp(m, "EnablePrineRexLive") || !strcasecmp(m, "SetAudioQueue")) {
		/* kept by the interface itself: nothing for the logger to do here */
	} else return 0;
	return 1;
}

int stats_command(Cmd *c, Reply *r)
{
	const char *m = c->method;
	int i, j, count = 0;
	if (!strcasecmp(m, "GetAverages")) {
		Buf b = { 0 };
		for (i = 0; i < g_nprobes; i++)
			for (j = 0; j < g_probes[i].nch; j++) {
				Chan *ch = &g_probes[i].ch[j];
				int n = ch->sn, d = chan_decimals(ch) + 1;
				if (!ch->enabled || n == 0) continue;
				if (n > count) count = n;
				bput(&b, "<STAT parameter=\"");
				bxml(&b, chan_name(ch));
				bprintf(&b, "\" unit=\"%s\" probeid=\"%d\" sensor=\"%d\" min=\"%.*f\" max=\"%.*f\" average=\"%.*f\" />", unit_name(ch->unit),
					g_probes[i].id, ch->sensor, d, ch->smin, d, ch->smax, d, ch->ssum / n);
			}
		bprintf(&r->st, "<STATISTICS count=\"%d\" error=\"%s\">", count, count ? "" : "No readings taken yet.");
		if (b.n) bput(&r->st, b.s);
		bput(&r->st, "</STATISTICS>");
		bfree(&b);
	} else if (!strcasecmp(m, "ResetAverages")) {
		for (i = 0; i < g_nprobes; i++)
			for (j = 0; j < g_probes[i].nch; j++) g_probes[i].ch[j].sn = 0;
		A.start = now_seconds();
	} else if (!strcasecmp(m, "AddToAverages")) {
		double t = now_seconds();
		for (i = 0; i < g_nprobes; i++)
			for (j = 0; j < g_probes[i].nch; j++)
				if (g_probes[i].ch[j].enabled) stats_sample(&g_probes[i], j, chan_value(&g_probes[i], j, t, NULL));
	} else if (!strcasecmp(m, "SetAutoAverageTime") || !strcasecmp(m, "StartAutoAverages")) {
		A.interval = pint(c, "interval", A.interval > 0 ? A.interval : 60);
		if (A.interval < 1) A.interval = 1;
		if (!strcasecmp(m, "StartAutoAverages")) {   /* the statistics of this run */
			A.on = 1;
			A.start = now_seconds();
			for (i = 0; i < g_nprobes; i++)
				for (j = 0; j < g_probes[i].nch; j++) g_probes[i].ch[j].sn = 0;
		}
	} else if (!strcasecmp(m, "StopAutoAverages")) A.on = 0;
	else if (!strcasecmp(m, "GetAlarmAverages")) {
		bput(&r->st, "<ALARMAVERAGES>");
		for (i = 0; i < g_nprobes; i++)
			for (j = 0; j < g_probes[i].nch; j++) {
				Chan *ch = &g_probes[i].ch[j];
				double a15 = alarm_average(ch, 15), a8 = alarm_average(ch, 480);
				if (!ch->enabled || isnan(a15)) continue;
				convert(ch->sensor, ch->base, ch->unit, a15, &a15);
				convert(ch->sensor, ch->base, ch->unit, a8, &a8);
				bprintf(&r->st, "<AVG sensor=\"%d\" probeid=\"%d\" eighthour=\"%.4g\" fifteenmin=\"%.4g\" />", ch->sensor, g_probes[i].id, a8, a15);
			}
		bput(&r->st, "</ALARMAVERAGES>");
	} else return 0;
	return 1;
}
