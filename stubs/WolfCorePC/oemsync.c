/*
 * Stand-in for the native core's OEM live export (WolfCorePC.dll): while
 * HKCU\Software\PrineRex\WolfSense20XX\PrineRexLive\LiveSyncEnabled is 1, the current readings
 * document (the full form GWSS_Read serves) is written as LiveReadings.xml into the folder
 * OEMSyncPath every LiveSyncInterval seconds; the main program's Ctrl+O (system.oemmenu) sets
 * and clears these values. Called each second by the timer thread, holding g_lock.
 */
#include "core.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

char *readings_full_header(void);   /* probes.c */

#define LIVEKEY "\\Software\\PrineRex\\WolfSense20XX\\PrineRexLive"

void oem_tick(double t)
{
	static double last = 0;
	char on[16], dir[1024], iv[16], file[1100], tmp[1100], *p, *text;
	int interval;
	FILE *f;
	if (!reg_get(LIVEKEY, "LiveSyncEnabled", on, sizeof on) || atoi(on) != 1 ||
	    !reg_get(LIVEKEY, "OEMSyncPath", dir, sizeof dir) || !dir[0]) {
		last = 0;
		return;
	}
	interval = reg_get(LIVEKEY, "LiveSyncInterval", iv, sizeof iv) ? atoi(iv) : 60;
	if (last && t - last < (interval > 0 ? interval : 60)) return;
	last = t;
	for (p = dir; *p; p++) if (*p == '\\') *p = '/';
	snprintf(file, sizeof file, "%s/LiveReadings.xml", dir);
	snprintf(tmp, sizeof tmp, "%s.tmp", file);
	text = readings_full_header();
	if ((f = fopen(tmp, "w"))) {
		fputs(text, f);
		fclose(f);
		rename(tmp, file);
	}
	free(text);
}
