/* Stand-in for a Windows CE device's CoreDLL.dll: runs go to CoreDLL.notify. */
#include <stdio.h>
#include <stdlib.h>
#include <time.h>
#include <unistd.h>

#define NOTIFY(...) FILE *f = fopen("CoreDLL.notify", "a"); fprintf(f, __VA_ARGS__); return !fclose(f)

typedef struct { int manual; volatile int set; } H;
typedef struct { short f[8]; } ST;

int FileTimeToLocalFileTime(long *ft, long *local) {
  time_t t = *ft / 10000000 - 11644473600;
  *local = *ft + localtime(&t)->tm_gmtoff * 10000000;
  return 1;
}

int FileTimeToSystemTime(long *ft, ST *st) {
  time_t t = *ft / 10000000 - 11644473600;
  struct tm *tm = gmtime(&t);
  *st = (ST){{tm->tm_year + 1900, tm->tm_mon + 1, tm->tm_wday, tm->tm_mday, tm->tm_hour, tm->tm_min, tm->tm_sec, *ft / 10000 % 1000}};
  return 1;
}

int CeRunAppAtTime(char *app, ST *t) { NOTIFY("%s %04d-%02d-%02d %02d:%02d:%02d\n", app, t->f[0], t->f[1], t->f[3], t->f[4], t->f[5], t->f[6]); }

int CeRunAppAtEvent(char *app, int id) { NOTIFY("%s event %d\n", app, id); }

void *CreateEvent(void *unused, int manual, int set, char *name) {
  H *h = malloc(sizeof *h);
  *h = (H){manual, set};
  return h;
}

int EventModify(H *h, int action) { h->set = action == 3; return 1; }

int WaitForSingleObject(H *h, int ms) {
  for (; !(h->manual ? h->set : __sync_lock_test_and_set(&h->set, 0)); ms -= ms > 0, usleep(1000))
    if (!ms) return 0x102;
  return 0;
}

int CloseHandle(H *h) { free(h); return 1; }

void *CreateMutex(void *unused, int owned, char *name) { return CreateEvent(NULL, 0, !owned, name); }

void *ReleaseMutex(H *h) { return EventModify(h, 3) ? h : NULL; }
