/*
 * Stand-in for the probe side of the native core WolfCorePC.dll: the simulated probes that
 * WolfSenseUserInterface/src/SimulateProbe.cs adds (each model and gas set), the probes of the BLE server, their
 * channels, sensor codes (Utilities/src/Sensors.cs) and units (Utilities/src/Units.cs), unit
 * conversion, alarms, derived and user readings, environment values, the DirectSense II
 * settings, and the readings XML that WolfSenseUserInterface/src/WolfDisplay.cs shows (ProbeReadingsDecode form).
 */
#define _GNU_SOURCE
#include "core.h"
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

Probe g_probes[MAXPROBES];
int g_nprobes = 0;
static int g_full = 1;          /* the next read is a full one */
static int g_order[MAXPROBES * MAXCH][2], g_norder = -1;   /* readings of the last full read */
static int g_reads = 0, g_added = 0;
static double g_env[3] = { NAN, NAN, NAN };   /* temperature, humidity, barometric set by the user */

/* ---------------------------------------------------------------- sensors */

static const SensorDef g_sensors[] = {
	/* code name short unit decimals molweight base amplitude period stabilize */
	{ 0, "Temperature", "T", 0, 1, 0, 22.0, 1.5, 900, 5 },
	{ 1, "Relative Humidity", "%RH", 3, 1, 0, 45, 8, 1100, 5 },
	{ 4, "Carbon Dioxide", "CO2", 4, 0, 44.01, 650, 180, 600, 20 },
	{ 5, "Air Velocity", "AV", 5, 2, 0, 2.5, 0.8, 120, 3 },
	{ 7, "Volume Flow", "Flow", 11, 3, 0, 0, 0, 1, 0 },
	{ 10, "Carbon Monoxide", "CO", 4, 1, 28.01, 1.5, 1.0, 700, 30 },
	{ 11, "Ozone", "O3", 4, 3, 48.0, 0.03, 0.015, 800, 30 },
	{ 12, "Ammonia", "NH3", 4, 1, 17.03, 3, 2, 750, 30 },
	{ 13, "Nitric Oxide", "NO", 4, 1, 30.01, 0.8, 0.5, 650, 30 },
	{ 14, "Nitrogen Dioxide", "NO2", 4, 2, 46.01, 0.12, 0.08, 820, 30 },
	{ 15, "Sulfur Dioxide", "SO2", 4, 1, 64.07, 0.6, 0.4, 900, 30 },
	{ 16, "Hydrogen Sulfide", "H2S", 4, 1, 34.08, 1.0, 0.7, 700, 30 },
	{ 17, "Chlorine", "Cl2", 4, 2, 70.9, 0.1, 0.06, 760, 30 },
	{ 18, "Oxygen", "O2", 2, 1, 0, 20.9, 0.1, 1000, 30 },
	{ 19, "Hydrogen Chloride", "HCl", 4, 1, 36.46, 0.8, 0.5, 680, 30 },
	{ 20, "Hydrogen Cyanide", "HCN", 4, 1, 27.03, 0.5, 0.3, 720, 30 },
	{ 21, "Ethylene Oxide", "EtO", 4, 1, 44.05, 0.5, 0.3, 810, 30 },
	{ 22, "Arsine", "AsH3", 4, 2, 77.95, 0.02, 0.01, 790, 30 },
	{ 23, "Hydrogen Fluoride", "HF", 4, 1, 20.01, 0.5, 0.3, 730, 30 },
	{ 24, "Fluorine", "F2", 4, 2, 38.0, 0.05, 0.03, 840, 30 },
	{ 25, "Phosphine", "PH3", 4, 2, 34.0, 0.05, 0.03, 770, 30 },
	{ 26, "Chlorine Dioxide", "ClO2", 4, 2, 67.45, 0.03, 0.02, 860, 30 },
	{ 27, "Phosgene", "COCl2", 4, 2, 98.92, 0.02, 0.01, 880, 30 },
	{ 28, "Silane", "SiH4", 4, 1, 32.12, 0.5, 0.3, 740, 30 },
	{ 86, "VOC (PPB)", "PPB", 51, 0, 56.1, 350, 200, 500, 25 },
	{ 87, "VOC (PPM)", "PPM", 4, 2, 56.1, 1.2, 0.8, 520, 25 },
	{ 89, "Air Velocity (Pitot)", "Pitot", 5, 2, 0, 4.0, 1.0, 140, 3 },
	{ 90, "Differential Pressure", "dP", 60, 2, 0, 12, 5, 300, 3 },
	{ 136, "Barometric Pressure", "Baro", 55, 2, 0, 1013.25, 3, 3000, 3 },
	{ 160, "Particle Count", "PC", 70, 0, 0, 25000, 10000, 400, 10 },
	{ 161, "Particle Count PM2.5", "PM2.5", 70, 0, 0, 3000, 1500, 420, 10 },
	{ 162, "Particulate Mass", "PM", 7, 0, 0, 12, 8, 450, 10 },
	{ 171, "Formaldehyde", "HCHO", 4, 3, 30.03, 0.04, 0.02, 600, 30 },
	{ 172, "Volume Flow (Actual)", "Flow", 11, 3, 0, 0, 0, 1, 0 },
	{ 199, "User Reading", "User", 2, 1, 0, 0, 0, 1, 0 },
};

const SensorDef *sensor_def(int code)
{
	size_t i;
	for (i = 0; i < sizeof g_sensors / sizeof g_sensors[0]; i++)
		if (g_sensors[i].code == code) return &g_sensors[i];
	return &g_sensors[sizeof g_sensors / sizeof g_sensors[0] - 1];
}

/* ---------------------------------------------------------------- units */

enum { D_TEMP = 1, D_RH, D_PCT, D_GAS, D_VEL, D_PRES, D_FLOW, D_COUNT, D_MASS };
static const struct { int code; const char *name; int dim; double f; } g_units[] = {
	{ 0, "°C", D_TEMP, 1 }, { 1, "°F", D_TEMP, 1.8 }, { 2, "%", D_PCT, 1 }, { 3, "%RH", D_RH, 1 },
	{ 4, "ppm", D_GAS, 1 }, { 51, "ppb", D_GAS, 1000 }, { 23, "mg/m³", D_GAS, -1 }, { 7, "µg/m³", D_GAS, -1000 },
	{ 5, "m/s", D_VEL, 1 }, { 6, "ft/min", D_VEL, 196.850394 }, { 47, "ft/s", D_VEL, 3.2808399 },
	{ 60, "Pa", D_PRES, 1 }, { 55, "hPa", D_PRES, 0.01 }, { 58, "inHg", D_PRES, 1 / 3386.389 }, { 61, "inH2O", D_PRES, 1 / 249.08891 },
	{ 11, "m³/s", D_FLOW, 1 }, { 8, "cfm", D_FLOW, 2118.88 }, { 9, "m³/h", D_FLOW, 3600 }, { 12, "L/s", D_FLOW, 1000 },
	{ 70, "#/L", D_COUNT, 1 }, { 7, "µg/m³", D_MASS, 1 }, { 23, "mg/m³", D_MASS, 0.001 },
	{ 52, "cm", 0, 1 }, { 53, "in", 0, 1 },
};
#define NUNITS (int)(sizeof g_units / sizeof g_units[0])

const char *unit_name(int code)
{
	int i;
	for (i = 0; i < NUNITS; i++)
		if (g_units[i].code == code) return g_units[i].name;
	return "";
}

int unit_code(const char *name)
{
	int i;
	char *e;
	long v = strtol(name, &e, 10);
	if (*name && !*e) return (int)v;
	for (i = 0; i < NUNITS; i++)
		if (strcasecmp(g_units[i].name, name) == 0) return g_units[i].code;
	return -1;
}

static int sensor_dim(const SensorDef *s)
{
	int i;
	if (s->unit == 7 && s->mw == 0) return D_MASS;
	if (s->code == 199) return 0;
	for (i = 0; i < NUNITS; i++)
		if (g_units[i].code == s->unit) return g_units[i].dim;
	return 0;
}

/* The factor from the dimension's own unit (°C, ppm, m/s, Pa, m³/s, µg/m³) to unit. */
static int factor(const SensorDef *s, int unit, double *f)
{
	int i, dim = sensor_dim(s);
	for (i = 0; i < NUNITS; i++) {
		if (g_units[i].code != unit || g_units[i].dim != dim) continue;
		*f = g_units[i].f;
		if (*f < 0) {
			if (s->mw <= 0) return 0;
			*f = -*f * s->mw / 24.45;
		}
		return 1;
	}
	return 0;
}

int convert(int sensor, int from, int to, double v, double *out)
{
	const SensorDef *s = sensor_def(sensor);
	double f1, f2;
	if (from == to) { *out = v; return 1; }
	if (!factor(s, from, &f1) || !factor(s, to, &f2)) return 0;
	if (sensor_dim(s) == D_TEMP) *out = (v - (from == 1 ? 32 : 0)) / f1 * f2 + (to == 1 ? 32 : 0);
	else *out = v / f1 * f2;
	return 1;
}

int units_of(int sensor, int *list, int max)
{
	const SensorDef *s = sensor_def(sensor);
	int i, n = 0;
	double f;
	for (i = 0; i < NUNITS && n < max; i++)
		if (g_units[i].dim == sensor_dim(s) && factor(s, g_units[i].code, &f)) list[n++] = g_units[i].code;
	if (n == 0 && max > 0) list[n++] = s->unit;
	return n;
}

/* ---------------------------------------------------------------- channels */

const char *chan_name(Chan *ch) { return ch->label[0] ? ch->label : sensor_def(ch->sensor)->name; }
const char *chan_short(Chan *ch) { return ch->label[0] ? ch->label : sensor_def(ch->sensor)->shortname; }

int chan_decimals(Chan *ch)
{
	const SensorDef *s = sensor_def(ch->sensor);
	double typ;
	int d;
	if (ch->unit == ch->base) return ch->decimals;
	if (!convert(ch->sensor, ch->base, ch->unit, s->base > 0 ? s->base : 1, &typ) || typ == 0) return ch->decimals;
	d = 2 - (int)floor(log10(fabs(typ)));
	return d < 0 ? 0 : d > 4 ? 4 : d;
}

static int probe_stabilizing(Probe *p, double t)
{
	return !p->bypass && t - p->started < p->stabsecs;
}

/* What the sensor reads at time t: a smooth variation about its level, in its own unit. */
double chan_base_value(Probe *p, int i, double t)
{
	Chan *ch = &p->ch[i];
	const SensorDef *s = sensor_def(ch->sensor);
	double v, w;
	if (ch->src) {
		Chan *sc = &p->ch[ch->src - 1];
		double sv = chan_base_value(p, ch->src - 1, t);
		convert(sc->sensor, sc->base, (ch->sensor == 7 || ch->sensor == 172) ? 5 : sc->unit, sv, &sv);   /* flow: m/s × the area in m² */
		return sv * ch->d1;
	}
	if (p->ble || p->user) return ch->value;
	w = 2 * M_PI * t / s->period;
	v = s->base + s->amp * (0.7 * sin(w + ch->phase) + 0.3 * sin(w / 0.29 + 2 * ch->phase));
	if (!p->bypass && s->stabsecs >= 20 && t - p->started < s->stabsecs) v *= 0.5 + 0.5 * (t - p->started) / s->stabsecs;   /* a gas sensor settles */
	if (ch->sensor == 1) v = v > 100 ? 100 : v;
	if (ch->sensor != 0 && v < 0) v = 0;
	return cal_apply(p, ch->sensor, v);
}

double chan_value(Probe *p, int i, double t, int *stab)
{
	Chan *ch = &p->ch[i];
	double v = chan_base_value(p, i, t), m;
	convert(ch->sensor, ch->base, ch->unit, v, &v);
	m = pow(10, chan_decimals(ch));
	if (stab) *stab = p->ble ? ch->stabilizing : probe_stabilizing(p, t);
	return round(v * m) / m;
}

void readings_changed(void) { g_full = 1; }

Probe *probe_by_id(int id)
{
	int i;
	for (i = 0; i < g_nprobes; i++)
		if (g_probes[i].id == id) return &g_probes[i];
	return NULL;
}

void probe_add_chan(Probe *p, int sensor, int unit)
{
	Chan *ch = &p->ch[p->nch++];
	const SensorDef *s = sensor_def(sensor);
	memset(ch, 0, sizeof *ch);
	ch->sensor = sensor;
	ch->base = ch->unit = unit >= 0 ? unit : s->unit;
	ch->enabled = 1;
	ch->decimals = s->decimals;
	ch->phase = fmod(p->id * 1.7 + p->nch * 2.3 + g_added * 0.9, 2 * M_PI);
	if (s->stabsecs > p->stabsecs) p->stabsecs = s->stabsecs;
}

/* The models and gas sets of the simulate dialog: type, data, name, model, sensors. */
static const struct { const char *type, *data, *name; int model; int sensors[9]; } g_models[] = {
	{ "DSII-8", "81", "DSII-8", 81, { 86, 4, 10, 11, 12, 14, 1, 0, -1 } },
	{ "DSII-8", "82", "DSII-8", 82, { 87, 18, 10, 15, 16, 17, 1, 0, -1 } },
	{ "DSII-5", "51", "DSII-5", 51, { 86, 10, 11, 1, 0, -1 } },
	{ "DSII-3", "31", "DSII-3", 31, { 16, 1, 0, -1 } },
	{ "IQ610", "3199", "IQ-610", 610, { 86, 4, 10, 11, 1, 0, -1 } },
	{ "IQ610", "3136", "IQ-610", 610, { 86, 4, 12, 10, 1, 0, -1 } },
	{ "IQ610", "3193", "IQ-610", 610, { 86, 4, 10, 14, 1, 0, -1 } },
	{ "IQ410", "", "IQ-410", 410, { 4, 10, 1, 0, -1 } },
	{ "TG501", "A2227", "TG-501", 501, { 16, 11, 12, 13, 15, -1 } },
	{ "TG501", "11117", "TG-501", 501, { 15, 13, 14, 18, 16, -1 } },
	{ "TG501", "E35C4", "TG-501", 501, { 22, 17, 19, 20, 21, -1 } },
	{ "TG501", "DHAJI", "TG-501", 501, { 23, 24, 25, 26, 27, -1 } },
	{ "TG501", "FF000", "TG-501", 501, { 28, 22, -1 } },
	{ "TG503", "11C5", "TG-503", 503, { 87, 4, 19, 20, 1, 0, -1 } },
	{ "TG503", "1122", "TG-503", 503, { 87, 4, 13, 15, 1, 0, -1 } },
	{ "AS201", "", "AS-201", 201, { 5, 0, 1, -1 } },
	{ "GW3016", "", "GW3016", 3016, { 160, 161, -1 } },
	{ "PDR", "", "pDR-1500", 1500, { 162, 0, 1, -1 } },
	{ "FM801", "", "FM-801", 801, { 171, 0, 1, -1 } },
	{ "AV101", "", "AV-101", 101, { 90, 0, 136, -1 } },
};

static int is_dsii(int id) { return id >= 13 && id <= 25; }

static int free_id(int dsii)
{
	int id;
	for (id = dsii ? 13 : 1; id <= (dsii ? 25 : 99); id++)
		if ((dsii || !is_dsii(id)) && !probe_by_id(id)) return id;
	return -1;
}

/* A probe of the type: a simulated model (data picks the gas set), or an empty BLE or user one. */
Probe *probe_add(const char *type, const char *data, int kind)
{
	int ble = kind != SIMULATED;
	size_t i;
	int m = -1, id, k;
	Probe *p;
	for (i = 0; i < sizeof g_models / sizeof g_models[0] && !ble; i++)
		if (!strcasecmp(g_models[i].type, type) && (m < 0 || !strcasecmp(g_models[i].data, data))) {
			m = (int)i;
			if (!strcasecmp(g_models[i].data, data)) break;
		}
	if ((!ble && m < 0) || g_nprobes >= MAXPROBES) return NULL;
	id = free_id(kind == BLE || !strncasecmp(type, "DSII", 4));
	if (id < 0) return NULL;
	p = &g_probes[g_nprobes++];
	memset(p, 0, sizeof *p);
	p->id = id;
	p->started = now_seconds();
	g_added++;
	snprintf(p->serial, sizeof p->serial, "%d", 1000 + id * 100 + g_added % 100);
	snprintf(p->battery, sizeof p->battery, "%s", "External");
	if (m >= 0) {
		p->simulated = 1;
		p->model = g_models[m].model;
		snprintf(p->name, sizeof p->name, "%s", g_models[m].name);
		for (k = 0; g_models[m].sensors[k] >= 0; k++) probe_add_chan(p, g_models[m].sensors[k], -1);
	}
	p->ble = kind == BLE;
	p->user = kind == USER;
	p->fw = 188;
	p->hdr[826] = 80;
	p->hdr[171] = 15;
	{
		char id[80];
		snprintf(id, sizeof id, "%s-%s", p->name, p->serial);
		memcpy(p->stationid, id, sizeof p->stationid - 1);
	}
	g_full = 1;
	return p;
}

void probe_remove(Probe *p)
{
	int i = (int)(p - g_probes);
	memmove(p, p + 1, (g_nprobes - i - 1) * sizeof *p);
	g_nprobes--;
	g_full = 1;
}

/* ---------------------------------------------------------------- alarms */

#define MAXALARMS 64
static struct { int sensor, unit, point, type; double value; } g_alarms[MAXALARMS];
static int g_nalarms = -1;   /* -1 until read from alarms.txt, kept there as calibration is */
static const char *g_pointname[] = { "", "Lo Alarm", "Hi Warning", "Lo Warning", "Hi Alarm" };
static const char *g_pointcode[] = { "-", "LA", "HW", "LW", "HA" };

static void alarms_load(void)
{
	char path[1024];
	FILE *f;
	if (g_nalarms >= 0) return;
	g_nalarms = 0;
	core_file(path, sizeof path, "alarms.txt", 0);
	if (!(f = fopen(path, "r"))) return;
	while (g_nalarms < MAXALARMS && fscanf(f, "%d %d %d %d %lf", &g_alarms[g_nalarms].sensor, &g_alarms[g_nalarms].unit,
		&g_alarms[g_nalarms].point, &g_alarms[g_nalarms].type, &g_alarms[g_nalarms].value) == 5)
		g_nalarms++;
	fclose(f);
}

static void alarms_write(FILE *f)
{
	int a;
	for (a = 0; a < g_nalarms; a++)
		fprintf(f, "%d %d %d %d %.10g\n", g_alarms[a].sensor, g_alarms[a].unit, g_alarms[a].point, g_alarms[a].type, g_alarms[a].value);
}

/* The point tripped (1..4) or 0 for alarm a on channel i, with the value it judged. */
static int alarm_tripped(int a, Probe *p, int i, double t, double *judged)
{
	Chan *ch = &p->ch[i];
	double v;
	int pt = g_alarms[a].point;
	if (g_alarms[a].sensor != ch->sensor || g_alarms[a].type == 0) return 0;
	if (g_alarms[a].type == 1) v = chan_base_value(p, i, t);
	else v = alarm_average(ch, g_alarms[a].type == 2 ? 15 : 480);
	if (!convert(ch->sensor, ch->base, g_alarms[a].unit, v, &v)) return 0;
	*judged = v;
	if ((pt == 2 || pt == 4) && v > g_alarms[a].value) return pt;
	if ((pt == 1 || pt == 3) && v < g_alarms[a].value) return pt;
	return 0;
}

static const char *alarm_code(Probe *p, int i, double t)
{
	static const int rank[] = { 0, 3, 2, 1, 4 };
	int a, best = 0, pt;
	double v;
	alarms_load();
	for (a = 0; a < g_nalarms; a++)
		if ((pt = alarm_tripped(a, p, i, t, &v)) && rank[pt] > rank[best]) best = pt;
	return g_pointcode[best];
}

static void alarm_report(Cmd *c, Reply *r)
{
	int a, i, j, set = 0, tripped = 0, pid = pint(c, "probeid", -1), chn = pint(c, "channel", -1);
	double t = now_seconds(), v;
	Buf lines = { 0 };
	alarms_load();
	for (a = 0; a < g_nalarms; a++) {
		if (g_alarms[a].type == 0) continue;
		set++;
		for (i = 0; i < g_nprobes; i++)
			for (j = 0; j < g_probes[i].nch; j++) {
				Probe *p = &g_probes[i];
				int hit;
				if (p->ch[j].sensor != g_alarms[a].sensor || !p->ch[j].enabled) continue;
				if ((pid >= 0 && p->id != pid) || (chn >= 0 && j != chn)) continue;
				v = NAN;
				hit = alarm_tripped(a, p, j, t, &v);
				tripped += hit != 0;
				bput(&lines, "<LINE>");
				bprintf(&lines, "%s %s %g %s (%s %d): ", chan_name(&p->ch[j]), g_pointname[g_alarms[a].point],
					g_alarms[a].value, unit_name(g_alarms[a].unit), p->name, p->id);
				bprintf(&lines, "%s%s", hit ? "TRIPPED" : "OK", g_alarms[a].type == 1 ? "" : g_alarms[a].type == 2 ? " (15 min average)" : " (8 hour average)");
				bput(&lines, "</LINE>");
			}
	}
	bprintf(&r->st, "<ALARMREPORT set=\"%d\" tripped=\"%d\">", set, tripped);
	if (lines.n) bput(&r->st, lines.s);
	bput(&r->st, "</ALARMREPORT>");
	bfree(&lines);
}

/* ---------------------------------------------------------------- replies of structure */

static void probe_status(Buf *b)
{
	int i, j, sel = 0, busy = 0;
	double t = now_seconds();
	for (i = 0; i < g_nprobes; i++)
		for (j = 0; j < g_probes[i].nch; j++) {
			sel += g_probes[i].ch[j].enabled;
			busy |= probe_stabilizing(&g_probes[i], t) || (g_probes[i].ble && g_probes[i].ch[j].stabilizing);
		}
	/* no status text while every probe is ready: the status bar then shows the location */
	bput(b, "<PROBESTATUS status=\"");
	if (busy || !g_nprobes) bprintf(b, "%d probe%s attached", g_nprobes, g_nprobes == 1 ? "" : "s");
	bprintf(b, "\" selectedchannels=\"%d\">", sel);
	for (i = 0; i < g_nprobes; i++) {
		Probe *p = &g_probes[i];
		int ready = !probe_stabilizing(p, t);
		for (j = 0; j < p->nch && p->ble; j++) ready &= !p->ch[j].stabilizing;
		bprintf(b, "<PROBE id=\"%d\" name=\"", p->id);
		bxml(b, p->name);
		bprintf(b, "\" serial=\"%s\" model=\"%d\" ready=\"%d\" simulated=\"%d\" batteryok=\"1\" batterypercent=\"100\" batterystatus=\"",
			p->serial, p->model, ready, p->simulated);
		bxml(b, p->battery);
		bput(b, "\">");
		if (is_dsii(p->id)) {
			double up = t - p->started;
			bprintf(b, "<GWDSII format=\"v1.0\"><HEADER><SN>%s</SN><FWVERSION>%.2f</FWVERSION></HEADER>", p->serial, p->fw / 100.0);
			bprintf(b, "<STATUS freeram=\"67344\" batterypercent=\"100\" batteryvolts=\"4.20\" powerupseconds=\"%.0f\" sensorvolts=\"13.80\" "
				"errorcode=\"0\" crc=\"%u\" internaltemp1=\"%.1f\" internaltemp2=\"%.1f\" batterytemp=\"%.1f\" fantach=\"%d\" fanrpm=\"%d\" "
				"powerstate=\"1\" poweroffreason=\"0\" batterystate=\"5\" />", up, (unsigned)(p->id * 7919u + atoi(p->serial)) & 0xFFFF,
				24.0 + sin(t / 600), 25.0 + sin(t / 650), 23.5, p->fan ? 100 : 0, p->fan ? 6000 : 0);
			for (j = 0; j < p->nch; j++) {
				const SensorDef *s = sensor_def(p->ch[j].sensor);
				double left = p->stabsecs - up;
				bprintf(b, "<SENSOR serial=\"%d\" name=\"%s\" warmup=\"%d\" expired=\"0\" />", 5000 + p->id * 20 + j, s->name,
					(p->bypass || left < 0) ? 0 : (int)left);
			}
			bput(b, "</GWDSII>");
		}
		bput(b, "</PROBE>");
	}
	bput(b, "</PROBESTATUS>");
}

static void channels(Buf *b)
{
	int i, j;
	bput(b, "<CHANNELS>");
	for (i = 0; i < g_nprobes; i++)
		for (j = 0; j < g_probes[i].nch; j++) {
			Probe *p = &g_probes[i];
			Chan *ch = &p->ch[j];
			bprintf(b, "<CHANNEL probeid=\"%d\" probename=\"", p->id);
			bxml(b, p->name);
			bprintf(b, "\" channel=\"%d\" parameter=\"", j);
			bxml(b, chan_name(ch));
			bprintf(b, "\" sensor=\"%d\" unit=\"%s\" unitcode=\"%d\" baseunit=\"%d\" enabled=\"%d\" />",
				ch->sensor, unit_name(ch->unit), ch->unit, ch->base, ch->enabled);
		}
	bput(b, "</CHANNELS>");
}

/* ---------------------------------------------------------------- readings */

/* The readings of the enabled channels; full ones carry each reading's attributes. */
static char *readings(int full, int track)
{
	Buf b = { 0 }, vals = { 0 }, alarms = { 0 };
	double t = now_seconds();
	int i, j, n = 0, stab, anystab = 0;
	for (i = 0; i < g_nprobes; i++) {
		Probe *p = &g_probes[i];
		for (j = 0; j < p->nch; j++) {
			Chan *ch = &p->ch[j];
			double v;
			char num[64];
			if (!ch->enabled) continue;
			v = chan_value(p, j, t, &stab);
			anystab |= stab;
			snprintf(num, sizeof num, "%.*f", chan_decimals(ch), v);
			if (n++) {
				bput(&alarms, ",");
				if (!full) bput(&vals, ",");
			}
			bput(&alarms, alarm_code(p, j, t));
			if (track) {
				g_order[n - 1][0] = p->id;
				g_order[n - 1][1] = j;
			}
			if (!full) { bput(&vals, num); continue; }
			bput(&vals, "<READING parameter=\"");
			bxml(&vals, chan_name(ch));
			bput(&vals, "\" shortparameter=\"");
			bxml(&vals, chan_short(ch));
			bprintf(&vals, "\" unit=\"%s\" channel=\"%d\" probeid=\"%d\" probename=\"", unit_name(ch->unit), j, p->id);
			bxml(&vals, p->name);
			bprintf(&vals, "\" serial=\"%s\" sensor=\"%d\" state=\"%s\">%s</READING>", p->serial, ch->sensor,
				stab ? "stabilizing" : "normal", num);
		}
	}
	if (track) g_norder = n;
	bprintf(&b, "<READINGS type=\"%s\" discovery=\"0\" alarms=\"%s\" act=\"\"", full ? "full" : "quick", alarms.n ? alarms.s : "");
	if (full)
		bprintf(&b, " portcount=\"%d\" probecount=\"%d\" status=\"%s\"", g_nprobes, g_nprobes,
			g_nprobes == 0 ? "No probes" : anystab ? "Stabilizing" : "");
	bput(&b, ">");
	if (vals.n) bput(&b, vals.s);
	bput(&b, "</READINGS>");
	bfree(&vals);
	bfree(&alarms);
	return b.s;
}

/* GWSS_Read: a full update after any change of probes, channels, units or states, else quick. */
char *readings_xml(void)
{
	int i, j, n = 0, same = 1, full;
	for (i = 0; i < g_nprobes; i++)
		for (j = 0; j < g_probes[i].nch; j++)
			if (g_probes[i].ch[j].enabled) {
				same &= n < g_norder && g_order[n][0] == g_probes[i].id && g_order[n][1] == j;
				n++;
			}
	full = g_full || n != g_norder || !same || ++g_reads % 20 == 0;
	g_full = 0;
	return readings(full, 1);
}

/* The header of the always-log: the full readings without their values counted. */
char *readings_full_header(void)
{
	return readings(1, 0);
}

/* ---------------------------------------------------------------- DirectSense II commands */

static void dsii_strings(Probe *p, Reply *r)
{
	unsigned chk = 0;
	const char *all[] = { p->ssid, p->pass, p->url, p->token, p->radid, p->radpass, p->radanon };
	size_t k;
	const char *s;
	for (k = 0; k < 7; k++)
		for (s = all[k]; *s; s++) chk = chk * 31 + (unsigned char)*s;
	rdata(r, "URL", "%s", p->url);
	rdata(r, "SSID", "%s", p->ssid);
	rdata(r, "PASSWORD", "%s", p->pass);
	rdata(r, "TOKEN", "%s", p->token);
	rdata(r, "SCHEMA", "%d", 2);
	rdata(r, "RADIUSID", "%s", p->radid);
	rdata(r, "RADIUSPASSWORD", "%s", p->radpass);
	rdata(r, "RADIUSANONYMOUS", "%s", p->radanon);
	rdata(r, "RADIUSCERTAUTH", "%d", p->hdr[1086]);
	rdata(r, "PORT", "%d", p->hdr[826]);
	rdata(r, "UPDATESECS", "%d", p->hdr[171]);
	rdata(r, "MAC", "02:57:53:%02X:%02X:%02X", p->id, (atoi(p->serial) >> 8) & 0xFF, atoi(p->serial) & 0xFF);
	rdata(r, "CHK", "%04X", chk & 0xFFFF);
	rdata(r, "STATIONID", "%s", p->stationid);
}

static void dsii_command(Cmd *c, Reply *r)
{
	Probe *p = probe_by_id(pint(c, "probeid", -1));
	const char *cmd = pstr(c, "command", ""), *name = pstr(c, "name", "");
	struct { const char *cmd; char *field; size_t n; } texts[] = {
		{ "STATIONID", p ? p->stationid : NULL, 64 }, { "SSID", p ? p->ssid : NULL, 64 }, { "WIFIPASS", p ? p->pass : NULL, 64 },
		{ "URL", p ? p->url : NULL, 160 }, { "TOKEN", p ? p->token : NULL, 64 }, { "RADIUSID", p ? p->radid : NULL, 64 },
		{ "RADIUSPASSWORD", p ? p->radpass : NULL, 64 }, { "RADIUSANONYMOUS", p ? p->radanon : NULL, 64 },
	};
	size_t k;
	if (!p || !is_dsii(p->id)) { rerr(r, "No DirectSense II probe %d", pint(c, "probeid", -1)); return; }
	for (k = 0; k < sizeof texts / sizeof texts[0]; k++)
		if (!strcasecmp(cmd, texts[k].cmd)) { snprintf(texts[k].field, texts[k].n, "%s", name); return; }
	if (!strcasecmp(cmd, "GETSTATIONID")) rdata(r, "STATIONID", "%s", p->stationid);
	else if (!strcasecmp(cmd, "DSIISETHEADERBYTE")) {
		int i = pint(c, "index", -1);
		if (i < 0 || i >= HDRSIZE) rerr(r, "Header index %d out of range", i);
		else p->hdr[i] = pint(c, "data", 0);
	} else if (!strcasecmp(cmd, "PERIPHERAL")) {
		const char *d = pstr(c, "data", "");
		int v = pint(c, "status", 0);
		if (!strcasecmp(d, "FAN")) p->fan = v;
		else if (!strcasecmp(d, "BLUETOOTH")) p->bt = v;
		else if (!strcasecmp(d, "WIFI")) p->wifi = v;
		else if (!strcasecmp(d, "BLE")) p->blep = v;
		else rerr(r, "Unknown peripheral %s", d);
	} else if (!strcasecmp(cmd, "GETPERIPHERAL")) {
		rdata(r, "FAN", "%d", p->fan);
		rdata(r, "BLUETOOTH", "%d", p->bt);
		rdata(r, "WIFI", "%d", p->wifi);
		rdata(r, "BLE", "%d", p->blep);
		rdata(r, "PIN-BLE", "%d", (p->hdr[176] << 16) | (p->hdr[177] << 8) | p->hdr[178]);
		rdata(r, "FWVERSION", "%d", p->fw);
	} else if (!strcasecmp(cmd, "GETWIFIHEADERDATA") || !strcasecmp(cmd, "UPDATEWIFICHECKSUM")) dsii_strings(p, r);
	else if (!strcasecmp(cmd, "STARTCALMODE")) p->calmode = 1;
	else if (!strcasecmp(cmd, "ENDCALMODE")) p->calmode = 0;
	else if (!strcasecmp(cmd, "POWERDOWN")) probe_remove(p);
	else if (!strcasecmp(cmd, "REBOOTOEM") || !strcasecmp(cmd, "REBOOT")) { p->started = now_seconds(); p->bypass = 0; g_full = 1; }
	else if (strcasecmp(cmd, "CLOCKUTCNOW") && strcasecmp(cmd, "SENDFEEDBACK")) rerr(r, "Unknown DSII command %s", cmd);
}

/* ---------------------------------------------------------------- values */

static Probe *find_sensor(int sensor, int *chan)
{
	int i, j;
	for (i = 0; i < g_nprobes; i++)
		for (j = 0; j < g_probes[i].nch; j++)
			if (g_probes[i].ch[j].sensor == sensor && g_probes[i].ch[j].enabled) { *chan = j; return &g_probes[i]; }
	return NULL;
}

/* data, ready, value of channel i in unit (its own unit for -1), averaged over secs. */
static void value_reply(Reply *r, Probe *p, int i, int unit, int secs)
{
	Chan *ch = &p->ch[i];
	double t = now_seconds(), v = 0;
	int k, n = secs > 1 ? (secs > 3600 ? 3600 : secs) : 1, stab;
	for (k = 0; k < n; k++) v += chan_base_value(p, i, t - k);
	v /= n;
	if (unit < 0) unit = ch->unit;
	if (!convert(ch->sensor, ch->base, unit, v, &v)) { rerr(r, "Unit %d does not fit %s", unit, chan_name(ch)); return; }
	chan_value(p, i, t, &stab);
	rdata(r, "data", "%.10g", v);
	rdata(r, "ready", "%s", stab ? "false" : "true");
	rdata(r, "value", "%.*f", unit == ch->unit ? chan_decimals(ch) : sensor_def(ch->sensor)->decimals + 1, v);
}

static double env_value(int k, int sensor, int unit, double def)
{
	int c;
	Probe *p;
	double v;
	if (!isnan(g_env[k])) return g_env[k];
	if ((p = find_sensor(sensor, &c))) {
		v = chan_base_value(p, c, now_seconds());
		convert(sensor, p->ch[c].base, unit, v, &v);
		return v;
	}
	return def;
}

static Chan *chan_of(Cmd *c, Reply *r, Probe **pp)
{
	Probe *p = probe_by_id(pint(c, "probeid", -1));
	int ch = pint(c, "channel", -1);
	if (!p || ch < 0 || ch >= p->nch) { rerr(r, "No channel %d on probe %d", ch, pint(c, "probeid", -1)); return NULL; }
	if (pp) *pp = p;
	return &p->ch[ch];
}

static void user_readings(Cmd *c, Reply *r)
{
	const char *verb = pstr(c, "verb", "");
	Probe *u = NULL;
	int i;
	for (i = 0; i < g_nprobes; i++)
		if (g_probes[i].user) u = &g_probes[i];
	if (!strcasecmp(verb, "HAS")) rdata(r, "value", "%s", u ? "true" : "false");
	else if (!strcasecmp(verb, "REMOVE")) { if (u) probe_remove(u); }
	else if (!strcasecmp(verb, "ADD") || !strcasecmp(verb, "UPDATE")) {
		if (!u && !strcasecmp(verb, "UPDATE")) { rerr(r, "No user reading"); return; }
		if (!u) {
			if (!(u = probe_add("USER", "", USER))) { rerr(r, "No room for a user reading"); return; }
			snprintf(u->name, sizeof u->name, "%s", "User");
			probe_add_chan(u, 199, unit_code(pstr(c, "unit", "2")));
		}
		if (phas(c, "parameter")) snprintf(u->ch[0].label, sizeof u->ch[0].label, "%s", pstr(c, "parameter", ""));
		if (phas(c, "decimal")) u->ch[0].decimals = pint(c, "decimal", 1);
		u->ch[0].value = pdbl(c, "value", 0);
		g_full = 1;
	} else rerr(r, "Unknown verb %s", verb);
}

static void derived(Cmd *c, Reply *r)
{
	Probe *p = probe_by_id(pint(c, "probeid", -1));
	int sensor = pint(c, "sensor", -1), i, src = -1;
	if (!p) { rerr(r, "No probe %d", pint(c, "probeid", -1)); return; }
	for (i = p->nch - 1; i >= 0; i--)
		if (p->ch[i].src && (sensor < 0 || p->ch[i].sensor == sensor)) {
			memmove(&p->ch[i], &p->ch[i + 1], (p->nch - i - 1) * sizeof(Chan));
			p->nch--;
		}
	g_full = 1;
	if (sensor < 0) return;
	for (i = 0; i < p->nch && src < 0; i++) {
		int s = p->ch[i].sensor;
		if ((sensor == 7 || sensor == 172) ? (s == 5 || s == 89) : (s == 86 || s == 87)) src = i;
	}
	if (src < 0) { rerr(r, "Probe %d has no reading to derive from", p->id); return; }
	if (p->nch >= MAXCH) { rerr(r, "No room for a derived reading"); return; }
	probe_add_chan(p, sensor, (sensor == 7 || sensor == 172) ? 11 : p->ch[src].unit);
	p->ch[p->nch - 1].unit = pint(c, "unit", p->ch[p->nch - 1].unit);
	p->ch[p->nch - 1].src = src + 1;
	p->ch[p->nch - 1].d1 = pdbl(c, "d1", 1) * ((sensor == 7 || sensor == 172) && pint(c, "unit", -1) == 8 ? 0.09290304 : 1);   /* ft² given for cfm */
	p->ch[p->nch - 1].decimals = pint(c, "decimal", 1);
	if (sensor != 7 && sensor != 172) snprintf(p->ch[p->nch - 1].label, 64, "TVOC (%s x%g)", chan_short(&p->ch[src]), pdbl(c, "d1", 1));
}

/* ---------------------------------------------------------------- commands */

int probe_command(Cmd *c, Reply *r)
{
	const char *m = c->method;
	Probe *p;
	Chan *ch;
	int i, j;
	if (!strcasecmp(m, "AddSimulatedProbe")) {
		if (!probe_add(pstr(c, "Type", ""), pstr(c, "Data", ""), SIMULATED)) rerr(r, "Can not add a %s probe", pstr(c, "Type", ""));
	} else if (!strcasecmp(m, "ClearAllProbes")) {
		for (i = g_nprobes - 1; i >= 0; i--)
			if (!g_probes[i].ble || g_probes[i].user) probe_remove(&g_probes[i]);
	} else if (!strcasecmp(m, "GetStatus") || !strcasecmp(m, "shutdownprobes")) probe_status(&r->st);
	else if (!strcasecmp(m, "GetAllPossibleReadings") || !strcasecmp(m, "setupexternalmeters")) channels(&r->st);
	else if (!strcasecmp(m, "GetChannelInfo")) {
		if ((ch = chan_of(c, r, NULL))) {
			rdata(r, "sensor", "%d", ch->sensor);
			rdata(r, "unit", "%d", ch->unit);
			rdata(r, "parameter", "%s", chan_name(ch));
		}
	} else if (!strcasecmp(m, "GetAvailableUnits")) {
		int list[16], n;
		if ((ch = chan_of(c, r, NULL)))
			for (n = units_of(ch->sensor, list, 16), i = 0; i < n; i++) rcsv(r, unit_name(list[i]));
	} else if (!strcasecmp(m, "ChangeUnit")) {
		int u = unit_code(pstr(c, "unit", "-1"));
		double x;
		if ((ch = chan_of(c, r, &p))) {
			if (!convert(ch->sensor, ch->base, u, 1, &x)) rerr(r, "Unit %s does not fit %s", pstr(c, "unit", ""), chan_name(ch));
			else { stats_unit_changed(p, (int)(ch - p->ch), ch->unit, u); ch->unit = u; g_full = 1; }
		}
	} else if (!strcasecmp(m, "EnableChannel") || !strcasecmp(m, "DisableChannel")) {
		double x;
		int u = unit_code(pstr(c, "unit", "-1"));
		if ((ch = chan_of(c, r, &p))) {
			ch->enabled = !strcasecmp(m, "EnableChannel");
			if (ch->enabled && u >= 0 && u != ch->unit && convert(ch->sensor, ch->base, u, 1, &x)) {
				stats_unit_changed(p, (int)(ch - p->ch), ch->unit, u);
				ch->unit = u;
			}
			g_full = 1;
		}
	} else if (!strcasecmp(m, "RequestFullReadings")) g_full = 1;
	else if (!strcasecmp(m, "BypassStabilization")) {
		int id = pint(c, "probeid", -1);
		for (i = 0; i < g_nprobes; i++)
			if (id < 0 || g_probes[i].id == id) {
				g_probes[i].bypass = 1;
				for (j = 0; j < g_probes[i].nch; j++) g_probes[i].ch[j].stabilizing = 0;
			}
		g_full = 1;
	} else if (!strcasecmp(m, "SetAlarmPoint")) {
		int s = pint(c, "sensor", -1), u = pint(c, "unit", -1), pt = pint(c, "channel", 1);
		alarms_load();
		for (i = 0; i < g_nalarms; i++)
			if (g_alarms[i].sensor == s && g_alarms[i].unit == u && g_alarms[i].point == pt) break;
		if (pt < 1 || pt > 4) { rerr(r, "No alarm point %d", pt); return 1; }
		if (i == g_nalarms && g_nalarms < MAXALARMS) g_nalarms++;
		g_alarms[i].sensor = s;
		g_alarms[i].unit = u;
		g_alarms[i].point = pt;
		g_alarms[i].type = pint(c, "type", 0);
		g_alarms[i].value = pdbl(c, "value", 0);
		core_save("alarms.txt", alarms_write);
	} else if (!strcasecmp(m, "ClearAllAlarms")) {
		g_nalarms = 0;
		core_save("alarms.txt", alarms_write);
	}
	else if (!strcasecmp(m, "InitializeAlarms")) {
		for (i = 0; i < g_nprobes; i++)
			for (j = 0; j < g_probes[i].nch; j++) {
				Chan *k = &g_probes[i].ch[j];
				memset(k->minsum, 0, sizeof k->minsum);
				memset(k->minn, 0, sizeof k->minn);
				k->mincur = 0;
				k->mincurn = 0;
			}
	} else if (!strcasecmp(m, "GetAlarmReport")) alarm_report(c, r);
	else if (!strcasecmp(m, "AddDerivedReading")) derived(c, r);
	else if (!strcasecmp(m, "UserReadings")) user_readings(c, r);
	else if (!strcasecmp(m, "UpdateEnvironmentValue")) {
		int s = pint(c, "sensor", -1), k = s == 0 ? 0 : s == 1 ? 1 : s == 136 ? 2 : -1;
		double v = pdbl(c, "value", 0);
		if (k < 0) rerr(r, "No environment value for sensor %d", s);
		else if (!convert(s, pint(c, "unit", sensor_def(s)->unit), k == 0 ? 0 : k == 1 ? 3 : 55, v, &g_env[k])) rerr(r, "Unit does not fit");
	} else if (!strcasecmp(m, "GetEnviroVars")) {
		rdata(r, "temp", "%.1f", env_value(0, 0, 0, 21.1));
		rdata(r, "rh", "%.1f", env_value(1, 1, 3, 50));
		rdata(r, "baro", "%.2f", env_value(2, 136, 55, 1013.25));
	} else if (!strcasecmp(m, "DSIICommand")) dsii_command(c, r);
	else if (!strcasecmp(m, "GetValue")) {
		if ((ch = chan_of(c, r, &p))) value_reply(r, p, (int)(ch - p->ch), -1, 0);
	} else if (!strcasecmp(m, "GetValueBySensorAndUnit")) {
		int s = pint(c, "sensor", -1);
		if ((p = find_sensor(s, &i))) value_reply(r, p, i, pint(c, "unit", -1), pint(c, "average", 0));
		else if (pbool(c, "optionalparameter", 0)) { rdata(r, "data", "0"); rdata(r, "ready", "false"); rdata(r, "value", "---"); }
		else rerr(r, "No probe reads sensor %d", s);
	} else if (!strcasecmp(m, "AutoAddPorts")) rdata(r, "portdata", "%s", "");
	else if (!strcasecmp(m, "GetActiveCal")) {
		if (!(p = probe_by_id(pint(c, "probeid", -1)))) rerr(r, "No probe %d", pint(c, "probeid", -1));
		else {
			Cmd q = *c;
			q.np = 0;
			snprintf(q.method, sizeof q.method, "%s", "GetCalibrationSummary");
			calib_command(&q, r);
		}
	} else if (!strcasecmp(m, "AddPort") || !strcasecmp(m, "FindProbes") || !strcasecmp(m, "InitializeProbes")
		|| !strcasecmp(m, "LoadProbes") || !strcasecmp(m, "LockProbes") || !strcasecmp(m, "ResetFavoriteProbes")
		|| !strcasecmp(m, "SetAlarmOptions") || !strcasecmp(m, "SetAudioQueue") || !strcasecmp(m, "SetBypassClamping")
		|| !strcasecmp(m, "EnableBarometricCompensation") || !strcasecmp(m, "EnableProbePowering")) {
		/* no serial ports or radios here: simulated and BLE probes need none of these */
	} else return 0;
	return 1;
}
