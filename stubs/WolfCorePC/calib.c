/*
 * Stand-in for the calibration store of the native core WolfCorePC.dll: the points of a user
 * calibration started, set, stored and written per probe and sensor, kept in a file
 * ($HOME/.local/share/WolfCorePC/calibration.txt) and applied to the readings, with the summary
 * (CalibrationDecode form), reminders (CalibrationReminderDecode), factory values and the OEM
 * constants (OEMDecode) that the calibration screens of WolfSenseUserInterface read.
 */
#define _GNU_SOURCE
#include "core.h"
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>

typedef struct {
	char serial[24];
	int sensor, stabtime, npts;
	double sp[2], err[2];     /* setpoints and the readings at them, sensor's own unit */
	double lastcal, factory;  /* seconds since 1970; factory is when the serial was first seen */
	long gwserial;
} CalRec;

#define MAXCAL 256
static CalRec g_cal[MAXCAL], g_pending[MAXCH];
static int g_ncal = 0, g_npending = 0, g_loaded = 0, g_calprobe = -1, g_raw = 0;

void core_file(char *out, size_t n, const char *name, int mk)
{
	const char *home = getenv("HOME");
	snprintf(out, n, "%s/.local/share/WolfCorePC", home ? home : "/tmp");
	if (mk) {
		char *p;
		for (p = out + 1; *p; p++)
			if (*p == '/') { *p = 0; mkdir(out, 0755); *p = '/'; }
		mkdir(out, 0755);
	}
	strncat(out, "/", n - strlen(out) - 1);
	strncat(out, name, n - strlen(out) - 1);
}

static void cal_load(void)
{
	char path[1024];
	FILE *f;
	CalRec c;
	if (g_loaded) return;
	g_loaded = 1;
	core_file(path, sizeof path, "calibration.txt", 0);
	if (!(f = fopen(path, "r"))) return;
	memset(&c, 0, sizeof c);
	while (g_ncal < MAXCAL && fscanf(f, "%23s %d %d %d %lf %lf %lf %lf %lf %lf %ld", c.serial, &c.sensor, &c.stabtime, &c.npts,
		&c.sp[0], &c.err[0], &c.sp[1], &c.err[1], &c.lastcal, &c.factory, &c.gwserial) == 11)
		g_cal[g_ncal++] = c;
	fclose(f);
}

void core_save(const char *name, void (*write)(FILE *f))
{
	char path[1024], tmp[1100];
	FILE *f;
	core_file(path, sizeof path, name, 1);
	snprintf(tmp, sizeof tmp, "%s.part", path);
	if (!(f = fopen(tmp, "w"))) return;
	write(f);
	fclose(f);
	rename(tmp, path);
}

static void cal_write(FILE *f)
{
	int i;
	for (i = 0; i < g_ncal; i++)
		fprintf(f, "%s %d %d %d %.10g %.10g %.10g %.10g %.0f %.0f %ld\n", g_cal[i].serial, g_cal[i].sensor, g_cal[i].stabtime,
			g_cal[i].npts, g_cal[i].sp[0], g_cal[i].err[0], g_cal[i].sp[1], g_cal[i].err[1], g_cal[i].lastcal, g_cal[i].factory, g_cal[i].gwserial);
}

static void cal_save(void) { core_save("calibration.txt", cal_write); }

/* The record of a serial and sensor; with make, a new one (factory date now) when missing. */
static CalRec *cal_find(const char *serial, int sensor, int make)
{
	int i;
	cal_load();
	for (i = 0; i < g_ncal; i++)
		if (!strcmp(g_cal[i].serial, serial) && g_cal[i].sensor == sensor) return &g_cal[i];
	if (!make || g_ncal >= MAXCAL) return NULL;
	memset(&g_cal[g_ncal], 0, sizeof g_cal[0]);
	snprintf(g_cal[g_ncal].serial, sizeof g_cal[0].serial, "%s", serial);
	g_cal[g_ncal].sensor = sensor;
	g_cal[g_ncal].factory = now_seconds();
	g_cal[g_ncal].stabtime = 60;
	return &g_cal[g_ncal++];
}

/* The user calibration: a line through the two points, an offset with one. */
static void cal_line(CalRec *c, double *slope, double *offset)
{
	*slope = 1;
	*offset = 0;
	if (!c || c->npts == 0) return;
	if (c->npts > 1 && c->err[1] != c->err[0]) *slope = (c->sp[1] - c->sp[0]) / (c->err[1] - c->err[0]);
	*offset = c->sp[0] - *slope * c->err[0];
}

double cal_apply(Probe *p, int sensor, double raw)
{
	double a, b;
	if (g_raw || !p->simulated) return raw;
	cal_line(cal_find(p->serial, sensor, 0), &a, &b);
	return a * raw + b;
}

static int calibratable(int sensor)
{
	const SensorDef *s = sensor_def(sensor);
	return s->unit == 4 || s->unit == 51 || sensor == 18;
}

static void date_text(char *out, size_t n, double t) { fmt_time(out, n, t, "%Y-%m-%dT%H:%M:%S"); }

static void summary(Buf *b, int only)
{
	int i, j;
	char fd[32], ld[32];
	bput(b, "<CALSUMMARY>");
	for (i = 0; i < g_nprobes; i++) {
		Probe *p = &g_probes[i];
		CalRec *any = NULL;
		for (j = 0; j < p->nch && !any; j++)
			if (calibratable(p->ch[j].sensor)) any = cal_find(p->serial, p->ch[j].sensor, 1);
		if (!any) continue;
		date_text(fd, sizeof fd, any->factory);
		bprintf(b, "<PROBE probeid=\"%d\" name=\"%s\" serialnum=\"%s\" model=\"%d\" factorycaldate=\"%.10s\">", p->id, p->name, p->serial, p->model, fd);
		for (j = 0; j < p->nch; j++) {
			const SensorDef *s = sensor_def(p->ch[j].sensor);
			CalRec *c;
			if (!calibratable(s->code) || (only >= 0 && s->code != only)) continue;
			c = cal_find(p->serial, s->code, 1);
			date_text(ld, sizeof ld, c->lastcal > 0 ? c->lastcal : c->factory);
			bprintf(b, "<PARAM sensornum=\"%d\" sensorname=\"%s\" unitcode=\"%d\" low=\"%g\" high=\"%g\" lastcaldate=\"%s\" stabtime=\"%d\" gwserial=\"%ld\" />",
				s->code, s->name, s->unit, c->npts ? c->sp[0] : 0.0, c->npts > 1 ? c->sp[1] : round(s->base * 2), ld, c->stabtime,
				c->gwserial ? c->gwserial : 10000L + p->id * 100 + j);
		}
		bput(b, "</PROBE>");
	}
	bput(b, "</CALSUMMARY>");
	cal_save();
}

static void reminders(Buf *b)
{
	int i, j;
	char f[32], u[32], l[32];
	bput(b, "<CALREMINDERS>");
	for (i = 0; i < g_nprobes; i++)
		for (j = 0; j < g_probes[i].nch; j++) {
			Probe *p = &g_probes[i];
			CalRec *c;
			if (!calibratable(p->ch[j].sensor)) continue;
			c = cal_find(p->serial, p->ch[j].sensor, 1);
			date_text(f, sizeof f, c->factory + 365 * 86400.0);
			date_text(u, sizeof u, (c->lastcal > 0 ? c->lastcal : c->factory) + 182 * 86400.0);
			date_text(l, sizeof l, c->lastcal > 0 ? c->lastcal : c->factory);
			bprintf(b, "<REMINDER probename=\"%s\" serial=\"%s\" sensorname=\"%s\" status=\"active\" factorydue=\"%.10s\" usercaldue=\"%.10s\" lastusercal=\"%.10s\" />",
				p->name, p->serial, sensor_def(p->ch[j].sensor)->name, f, u, l);
		}
	bput(b, "</CALREMINDERS>");
	cal_save();
}

/* A point of the calibration under way, taken from the command (setpoint in its unit). */
static int take_point(Cmd *c, Reply *r)
{
	Probe *p = probe_by_id(g_calprobe);
	int sensor = pint(c, "sensor", -1), unit = pint(c, "unit", sensor_def(sensor)->unit), idx = pint(c, "index", 0), k;
	double sp = pdbl(c, "setpoint", 0), err = pdbl(c, "errorpoint", 0);
	CalRec *rec;
	if (!p) { rerr(r, "No calibration started."); return 0; }
	if (idx < 0 || idx > 1) { rerr(r, "No calibration point %d", idx); return 0; }
	if (!convert(sensor, unit, sensor_def(sensor)->unit, sp, &sp) || !convert(sensor, unit, sensor_def(sensor)->unit, err, &err)) {
		rerr(r, "Unit %d does not fit sensor %d", unit, sensor);
		return 0;
	}
	for (k = 0; k < g_npending && g_pending[k].sensor != sensor; k++);
	if (k == g_npending) {
		if (k >= MAXCH) { rerr(r, "Too many sensors"); return 0; }
		rec = cal_find(p->serial, sensor, 1);
		g_pending[g_npending++] = *rec;
		g_pending[k].npts = 0;
	}
	rec = &g_pending[k];
	rec->sp[idx] = sp;
	rec->err[idx] = err;
	if (rec->npts < idx + 1) rec->npts = idx + 1;
	rec->stabtime = pint(c, "stabtime", rec->stabtime);
	rec->gwserial = (long)pdbl(c, "gwserialnum", (double)rec->gwserial);
	return 1;
}

/* The points set so far become the probe's calibration. */
static void store_points(Reply *r)
{
	Probe *p = probe_by_id(g_calprobe);
	int k;
	if (!p) { rerr(r, "No calibration started."); return; }
	for (k = 0; k < g_npending; k++) {
		CalRec *keep = cal_find(p->serial, g_pending[k].sensor, 1);
		double factory = keep->factory;
		*keep = g_pending[k];
		keep->factory = factory;
		keep->lastcal = now_seconds();
	}
	g_npending = 0;
}

int calib_command(Cmd *c, Reply *r)
{
	const char *m = c->method;
	Probe *p;
	int i;
	if (!strcasecmp(m, "StartCalibration")) {
		if (!probe_by_id(pint(c, "probeid", -1))) { rerr(r, "No probe %d", pint(c, "probeid", -1)); return 1; }
		g_calprobe = pint(c, "probeid", -1);
		g_npending = 0;
	} else if (!strcasecmp(m, "SetCalibration")) take_point(c, r);
	else if (!strcasecmp(m, "StoreCalibration")) {
		if (!phas(c, "sensor") || take_point(c, r)) store_points(r);
	}
	else if (!strcasecmp(m, "WriteCalibrationToProbe")) {
		if (!probe_by_id(g_calprobe)) rerr(r, "No calibration started.");
		else cal_save();
	} else if (!strcasecmp(m, "FinishCalibration")) { g_calprobe = -1; g_npending = 0; }
	else if (!strcasecmp(m, "ClearUserCalibration")) {
		int sensor = pint(c, "sensor", -1);
		if (!(p = probe_by_id(pint(c, "probeid", g_calprobe)))) { rerr(r, "No probe %d", pint(c, "probeid", -1)); return 1; }
		cal_load();
		for (i = 0; i < g_ncal; i++)
			if (!strcmp(g_cal[i].serial, p->serial) && (sensor < 0 || g_cal[i].sensor == sensor)) { g_cal[i].npts = 0; g_cal[i].lastcal = 0; }
		cal_save();
	} else if (!strcasecmp(m, "GetFactoryValue")) {
		int ch = pint(c, "channel", -1), t;
		double raw, shown, temp = 25;
		if (!(p = probe_by_id(pint(c, "probeid", g_calprobe))) || ch < 0 || ch >= p->nch) { rerr(r, "No channel %d", ch); return 1; }
		g_raw = 1;
		raw = chan_value(p, ch, now_seconds(), NULL);
		g_raw = 0;
		shown = chan_value(p, ch, now_seconds(), NULL);
		for (t = 0; t < p->nch; t++)
			if (p->ch[t].sensor == 0) temp = chan_base_value(p, t, now_seconds());
		rdata(r, "raw_value", "%.10g", raw);
		rdata(r, "display_value", "%.10g", shown);
		rdata(r, "temperature", "%.1f", temp);
	} else if (!strcasecmp(m, "GetCalibrationSummary")) summary(&r->st, pint(c, "Sensor", -1));
	else if (!strcasecmp(m, "GetCalibrationReminders")) reminders(&r->st);
	else if (!strcasecmp(m, "GetOEMConstants")) {
		int j;
		if (!(p = probe_by_id(pint(c, "probeid", -1)))) { rerr(r, "No probe %d", pint(c, "probeid", -1)); return 1; }
		bput(&r->st, "<OEM>");
		for (j = 0; j < p->nch; j++) {
			double a, b;
			const SensorDef *s = sensor_def(p->ch[j].sensor);
			if (!calibratable(s->code)) continue;
			cal_line(cal_find(p->serial, s->code, 0), &a, &b);
			bprintf(&r->st, "<POINT name=\"%s span\" value=\"%.3f\" expected=\"1.00\" pass=\"%d\" />", s->shortname, a, fabs(a - 1) < 0.2);
			bprintf(&r->st, "<POINT name=\"%s zero\" value=\"%.3f\" expected=\"0.00\" pass=\"%d\" />", s->shortname, b, fabs(b) <= s->base * 0.2);
		}
		bput(&r->st, "</OEM>");
	} else if (!strcasecmp(m, "UpdateOEMConstants")) {
		if (!probe_by_id(pint(c, "probeid", -1))) rerr(r, "No probe %d", pint(c, "probeid", -1));
	} else return 0;
	return 1;
}
