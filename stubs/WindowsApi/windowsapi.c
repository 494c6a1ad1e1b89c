/*
 * Stands in for the Windows API entry points the programs import (user32.dll, winmm.dll and
 * the Windows CE coredll.dll), which Mono can not reach on Linux. Each answers the plainest way
 * for a machine with no other program's windows and no sound: no window is found or brought to
 * the front, a sound is not played, and the memory status is this machine's own.
 * Built by WindowsApi.csproj into the install folder under the names Mono looks for.
 */
#include <stdint.h>
#include <string.h>
#include <sys/sysinfo.h>

/* user32: FindWindow(class, title) finds no window. */
void *FindWindow(const char *classname, const char *windowname)
{
	return 0;
}

/* user32: ShowWindow(hwnd, cmd) returns whether the window was visible before: there is none. */
int ShowWindow(void *hwnd, int cmdshow)
{
	return 0;
}

/* user32: SetForegroundWindow(hwnd) brings no window to the front. */
int SetForegroundWindow(void *hwnd)
{
	return 0;
}

/* winmm: PlaySound(sound, module, flags) plays nothing and says so. */
int PlaySound(const char *sound, void *module, uint32_t flags)
{
	return 0;
}

/* coredll: GetForegroundWindow() knows no foreground window. */
void *GetForegroundWindow(void)
{
	return 0;
}

/* coredll: MEMORYSTATUS, eight 32-bit fields. */
typedef struct
{
	uint32_t dwLength;
	uint32_t dwMemoryLoad;
	uint32_t dwTotalPhys;
	uint32_t dwAvailPhys;
	uint32_t dwTotalPageFile;
	uint32_t dwAvailPageFile;
	uint32_t dwTotalVirtual;
	uint32_t dwAvailVirtual;
} MEMORYSTATUS;

static uint32_t clamp(unsigned long long bytes)
{
	return bytes > 0xFFFFFFFFull ? 0xFFFFFFFFu : (uint32_t)bytes;
}

/* coredll: GlobalMemoryStatus(ref status) fills in this machine's memory, in bytes. */
void GlobalMemoryStatus(MEMORYSTATUS *status)
{
	struct sysinfo si;
	unsigned long long total, avail;

	if (status == 0 || sysinfo(&si) != 0)
		return;
	total = (unsigned long long)si.totalram * si.mem_unit;
	avail = (unsigned long long)si.freeram * si.mem_unit;
	status->dwMemoryLoad = total ? (uint32_t)(100 - avail * 100 / total) : 0;
	status->dwTotalPhys = clamp(total);
	status->dwAvailPhys = clamp(avail);
	status->dwTotalPageFile = clamp((unsigned long long)si.totalswap * si.mem_unit);
	status->dwAvailPageFile = clamp((unsigned long long)si.freeswap * si.mem_unit);
	status->dwTotalVirtual = clamp(total);
	status->dwAvailVirtual = clamp(avail);
}
