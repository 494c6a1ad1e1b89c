/*
 * Stand-in for the native probe core WolfCorePC.dll (GWSS_Call, GWSS_Read), which the user
 * interface calls through WolfSenseUserInterface/src/WolfCoreProcessor.cs. Shared declarations of the stand-in: the
 * command read from the Function form, the reply written in the Response form, the probes and
 * their channels, and the parts (probes.c, logger.c, calib.c, ble.c) that answer the commands.
 */
#ifndef WOLFCORE_H
#define WOLFCORE_H

#include <pthread.h>
#include <stddef.h>
#include <stdio.h>
#include <time.h>

/* ---- text buffer and reply (core.c) ---- */
typedef struct { char *s; size_t n, cap; } Buf;
void bput(Buf *b, const char *s);
void bprintf(Buf *b, const char *fmt, ...);
void bxml(Buf *b, const char *s);          /* text, XML-escaped */
void bfree(Buf *b);

/* A command: <CALL system method><P name type>value</P>...</CALL> */
#define MAXPARAMS 24
typedef struct {
	char system[32], method[48];
	int np;
	char name[MAXPARAMS][32];
	char *value[MAXPARAMS];
} Cmd;
const char *pstr(Cmd *c, const char *name, const char *def);   /* names ignore case */
const char *ppath(Cmd *c, const char *name);                   /* a Windows path, with '/' */
int pint(Cmd *c, const char *name, int def);
double pdbl(Cmd *c, const char *name, double def);
int pbool(Cmd *c, const char *name, int def);
int phas(Cmd *c, const char *name);

/* A reply: DATA items, one CSV, one STRUCT; an error message makes it an error reply. */
typedef struct { Buf data, csv, st; char err[256]; } Reply;
void rdata(Reply *r, const char *name, const char *fmt, ...);
void rcsv(Reply *r, const char *item);
void rerr(Reply *r, const char *fmt, ...);

typedef int (*Handler)(Cmd *c, Reply *r);   /* 0 when the command was known */
int probe_command(Cmd *c, Reply *r);
int logger_command(Cmd *c, Reply *r);
int stats_command(Cmd *c, Reply *r);
int calib_command(Cmd *c, Reply *r);

extern pthread_mutex_t g_lock;   /* every state change holds it */
double now_seconds(void);
void fmt_time(char *out, size_t n, double t, const char *fmt);

/* registry under Mono: $HOME/.mono/registry/CurrentUser/<key lowercased>/values.xml */
int reg_get(const char *key, const char *item, char *out, size_t n);
void reg_set(const char *key, const char *item, const char *type, const char *value);

/* ---- sensors and units (probes.c) ---- */
typedef struct {
	int code; const char *name, *shortname; int unit, decimals;
	double mw, base, amp, period; int stabsecs;
} SensorDef;
const SensorDef *sensor_def(int code);
const char *unit_name(int code);
int unit_code(const char *name);
int convert(int sensor, int from, int to, double v, double *out);
int units_of(int sensor, int *list, int max);

/* ---- probes ---- */
#define MAXPROBES 16
#define MAXCH 16
#define HDRSIZE 2048
typedef struct {
	int sensor, base, unit, enabled, decimals;
	int src;                /* derived reading: source channel + 1 */
	double d1;              /* derived: area (m²) or factor */
	char label[64];         /* user reading or derived name */
	double value;           /* BLE or user value, in base unit */
	int stabilizing;        /* BLE: the probe says so */
	double phase;
	double logsum; int logn;   /* samples since the last log row */
	double minsum[480]; int minn[480]; int minidx; double mincur; int mincurn;   /* alarm averages */
	double smin, smax, ssum; int sn;      /* statistics since the last reset, channel's unit */
} Chan;

typedef struct {
	int id, model, simulated, ble, user;
	char name[40], serial[24], battery[16];
	double started, seen; int stabsecs, bypass;   /* seen: last BLE message */
	int nch; Chan ch[MAXCH];
	/* DirectSense II settings kept for DSIICommand */
	int hdr[HDRSIZE];
	char stationid[64], ssid[64], pass[64], url[160], token[64], radid[64], radpass[64], radanon[64];
	int fan, bt, wifi, blep, fw, calmode;
} Probe;

extern Probe g_probes[MAXPROBES];
extern int g_nprobes;
Probe *probe_by_id(int id);
double chan_value(Probe *p, int i, double t, int *stab);   /* in the channel's unit, rounded */
double chan_base_value(Probe *p, int i, double t);         /* in the sensor's own unit */
int chan_decimals(Chan *ch);
const char *chan_name(Chan *ch);
const char *chan_short(Chan *ch);
void readings_changed(void);
enum { SIMULATED, BLE, USER };
Probe *probe_add(const char *type, const char *data, int kind);
void probe_remove(Probe *p);
void probe_add_chan(Probe *p, int sensor, int unit);

/* ---- per second work of the timer thread ---- */
void logger_tick(double t, int newsecond);
void stats_tick(double t);
void stats_sample(Probe *p, int ch, double v);
void stats_unit_changed(Probe *p, int ch, int from, int to);
double alarm_average(Chan *ch, int minutes);

/* ---- calibration applied to readings (calib.c) ---- */
double cal_apply(Probe *p, int sensor, double raw);
void core_file(char *out, size_t n, const char *name, int mk);   /* $HOME/.local/share/WolfCorePC/<name>; mk makes the folder */
void core_save(const char *name, void (*write)(FILE *f));        /* writes that file through <name>.part */

/* ---- OEM live export (oemsync.c) ---- */
void oem_tick(double t);

/* ---- BLE server pipe (ble.c) ---- */
void ble_start(void);
void ble_expire(double t);

#endif
