/* Stand-in for the phone's coredll.dll: windows, keys, the keyboard hook, volume, power status,
 * power notifications and processes, driven by the device file (Name=value lines, its path in
 * DEVICE_STATE) and this machine's /proc. It prints what the phone would do. */
#include <pthread.h>
#include <signal.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/time.h>
#include <unistd.h>

typedef int (*HOOKPROC)(int code, intptr_t wParam, intptr_t lParam);

typedef struct {
    uint32_t vkCode, scanCode, flags, time;
    uintptr_t dwExtraInfo;
} KBDLLHOOKSTRUCT;

typedef struct {
    uint8_t ACLineStatus, BatteryFlag, BatteryLifePercent, Reserved1;
    uint32_t BatteryLifeTime, BatteryFullLifeTime;
    uint8_t Reserved2, BackupBatteryFlag, BackupBatteryLifePercent, Reserved3;
    uint32_t BackupBatteryLifeTime, BackupBatteryFullLifeTime, BatteryVoltage, BatteryCurrent,
        BatteryAverageCurrent, BatteryAverageInterval, BatterymAHourConsumed, BatteryTemperature,
        BackupBatteryVoltage;
    uint8_t BatteryChemistry;
} SYSTEM_POWER_STATUS_EX2;

typedef struct { uint32_t Message, Flags, Length; } POWER_BROADCAST;

#define MAX_HOOKS 16
#define MAX_QUEUES 16
#define QUEUE_LENGTH 16
#define PBT_TRANSITION 1
#define POWER_STATE_ON 0x00010000
#define POWER_STATE_OFF 0x00020000
#define WM_KEYDOWN 0x0100
#define WM_KEYUP 0x0101
#define KEYEVENTF_KEYUP 2

typedef struct {
    pthread_mutex_t lock;
    pthread_cond_t arrived;
    int open, notify, head, count;
    POWER_BROADCAST messages[QUEUE_LENGTH];
} QUEUE;

static HOOKPROC hooks[MAX_HOOKS]; /* hooks[0] is the newest, called first */
static QUEUE queues[MAX_QUEUES];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* Reads the device file: the value of the last line NAME=value into out (empty where there is
 * none), and, where keys is given, every Key= value in order. Returns how many Key= lines there are. */
static int device_read(const char *name, char *out, size_t size, long *keys, int max_keys)
{
    const char *path = getenv("DEVICE_STATE");
    FILE *file = path ? fopen(path, "r") : NULL;
    char line[1024];
    int key_count = 0;
    if (out) out[0] = 0;
    if (!file) return 0;
    while (fgets(line, sizeof line, file)) {
        char *equals = strchr(line, '='), *end;
        if (!equals) continue;
        *equals = 0;
        for (end = equals + strlen(equals + 1); end > equals && (end[0] == '\n' || end[0] == '\r' || end[0] == 0); end--) *end = 0;
        if (strcmp(line, "Key") == 0) {
            if (keys && key_count < max_keys) keys[key_count] = strtol(equals + 1, NULL, 0);
            key_count++;
        } else if (name && out && strcmp(line, name) == 0) {
            snprintf(out, size, "%s", equals + 1);
        }
    }
    fclose(file);
    return key_count;
}

static long device_number(const char *name)
{
    char value[256];
    device_read(name, value, sizeof value, NULL, 0);
    return strtol(value, NULL, 0);
}

/* The name of the Windows= entry that a handle (its place, from 1) stands for. */
static int window_name(intptr_t handle, char *out, size_t size)
{
    char list[1024], *entry, *rest;
    intptr_t place = 0;
    device_read("Windows", list, sizeof list, NULL, 0);
    for (entry = strtok_r(list, ",", &rest); entry; entry = strtok_r(NULL, ",", &rest)) {
        while (*entry == ' ') entry++;
        if (++place == handle) { snprintf(out, size, "%s", entry); return 1; }
    }
    return 0;
}

intptr_t FindWindow(const char *className, const char *windowName)
{
    char name[256];
    intptr_t handle;
    for (handle = 1; window_name(handle, name, sizeof name); handle++)
        if ((className && strcmp(name, className) == 0) || (windowName && strcmp(name, windowName) == 0))
            return handle;
    return 0;
}

int ShowWindow(intptr_t handle, int command)
{
    char name[256] = "no window";
    window_name(handle, name, sizeof name);
    printf("coredll: ShowWindow(%s, %d)\n", name, command);
    fflush(stdout);
    return 0;
}

static int call_hook(int from, int code, intptr_t wParam, intptr_t lParam)
{
    int i;
    for (i = from; i < MAX_HOOKS; i++)
        if (hooks[i]) return hooks[i](code, wParam, lParam);
    return 0;
}

intptr_t SetWindowsHookEx(int idHook, HOOKPROC proc, intptr_t module, uint32_t threadId)
{
    pthread_mutex_lock(&lock);
    memmove(hooks + 1, hooks, sizeof hooks - sizeof hooks[0]);
    hooks[0] = proc;
    pthread_mutex_unlock(&lock);
    return (intptr_t)proc;
}

int UnhookWindowsHookEx(intptr_t hook)
{
    int i, found = 0;
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_HOOKS; i++)
        if ((intptr_t)hooks[i] == hook) {
            memmove(hooks + i, hooks + i + 1, (MAX_HOOKS - i - 1) * sizeof hooks[0]);
            hooks[MAX_HOOKS - 1] = NULL;
            found = 1;
            break;
        }
    pthread_mutex_unlock(&lock);
    return found;
}

int CallNextHookEx(intptr_t hook, int code, intptr_t wParam, intptr_t lParam)
{
    int i;
    for (i = 0; i < MAX_HOOKS; i++)
        if ((intptr_t)hooks[i] == hook) return call_hook(i + 1, code, wParam, lParam);
    return 0;
}

/* A key going down or up passes the keyboard hooks; the first one that returns non-zero swallows it. */
void keybd_event(uint8_t key, uint8_t scan, uint32_t flags, uintptr_t extra)
{
    KBDLLHOOKSTRUCT record = { key, scan, flags, 0, extra };
    struct timeval now;
    int up = (flags & KEYEVENTF_KEYUP) != 0;
    gettimeofday(&now, NULL);
    record.time = (uint32_t)(now.tv_sec * 1000 + now.tv_usec / 1000);
    if (call_hook(0, 0, up ? WM_KEYUP : WM_KEYDOWN, (intptr_t)&record))
        printf("coredll: key 0x%02X %s swallowed by the hook\n", key, up ? "up" : "down");
    else
        printf("coredll: key 0x%02X %s reached the phone\n", key, up ? "up" : "down");
    fflush(stdout);
}

uint32_t waveOutGetVolume(intptr_t device, uint32_t *volume)
{
    *volume = (uint32_t)device_number("Volume");
    return 0;
}

uint32_t GetSystemPowerStatusEx2(SYSTEM_POWER_STATUS_EX2 *status, uint32_t length, int update)
{
    memset(status, 0, length);
    status->ACLineStatus = (uint8_t)device_number("ACLineStatus");
    status->BatteryLifePercent = (uint8_t)device_number("BatteryLifePercent");
    return length;
}

void AudioUpdateFromRegistry(void)
{
    printf("coredll: AudioUpdateFromRegistry\n");
    fflush(stdout);
}

uint32_t GetModuleFileName(intptr_t module, char *path, uint32_t size)
{
    char link[64];
    ssize_t length;
    snprintf(link, sizeof link, "/proc/%ld/exe", (long)module);
    length = readlink(link, path, size - 1);
    path[length < 0 ? 0 : length] = 0;
    return length < 0 ? 0 : (uint32_t)length;
}

intptr_t OpenProcess(int32_t access, int inherit, int32_t processId)
{
    char folder[64];
    struct stat info;
    snprintf(folder, sizeof folder, "/proc/%d", processId);
    return stat(folder, &info) == 0 ? processId : 0;
}

int TerminateProcess(intptr_t process, uint32_t exitCode)
{
    return process > 0 && kill((pid_t)process, SIGKILL) == 0;
}

int CloseHandle(intptr_t handle)
{
    return 1;
}

intptr_t CreateMsgQueue(const void *name, const void *options)
{
    int i;
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_QUEUES && queues[i].open; i++)
        ;
    if (i < MAX_QUEUES) {
        pthread_mutex_init(&queues[i].lock, NULL);
        pthread_cond_init(&queues[i].arrived, NULL);
        queues[i].open = 1;
        queues[i].notify = queues[i].head = queues[i].count = 0;
    }
    pthread_mutex_unlock(&lock);
    return i < MAX_QUEUES ? i + 1 : 0;
}

intptr_t RequestPowerNotifications(intptr_t queue, uint32_t flags)
{
    queues[queue - 1].notify = 1;
    return queue;
}

int StopPowerNotifications(intptr_t notification)
{
    queues[notification - 1].notify = 0;
    return 1;
}

int CloseMsgQueue(intptr_t queue)
{
    QUEUE *q = &queues[queue - 1];
    pthread_mutex_lock(&q->lock);
    q->open = q->notify = 0;
    pthread_cond_broadcast(&q->arrived);
    pthread_mutex_unlock(&q->lock);
    return 1;
}

int ReadMsgQueue(intptr_t queue, void *buffer, uint32_t size, uint32_t *read, uint32_t timeout, uint32_t *flags)
{
    QUEUE *q = &queues[queue - 1];
    struct timeval now;
    struct timespec until;
    int got = 0;
    gettimeofday(&now, NULL);
    until.tv_sec = now.tv_sec + timeout / 1000;
    until.tv_nsec = now.tv_usec * 1000L + (timeout % 1000) * 1000000L;
    until.tv_sec += until.tv_nsec / 1000000000L;
    until.tv_nsec %= 1000000000L;
    pthread_mutex_lock(&q->lock);
    while (q->open && q->count == 0)
        if (pthread_cond_timedwait(&q->arrived, &q->lock, &until) != 0) break;
    if (q->open && q->count > 0) {
        *read = size < sizeof(POWER_BROADCAST) ? size : sizeof(POWER_BROADCAST);
        memcpy(buffer, &q->messages[q->head], *read);
        q->head = (q->head + 1) % QUEUE_LENGTH;
        q->count--;
        *flags = 0;
        got = 1;
    }
    pthread_mutex_unlock(&q->lock);
    return got;
}

static void broadcast_power(int on)
{
    int i;
    printf("coredll: power %s\n", on ? "on" : "off");
    fflush(stdout);
    for (i = 0; i < MAX_QUEUES; i++) {
        QUEUE *q = &queues[i];
        if (!q->open || !q->notify) continue;
        pthread_mutex_lock(&q->lock);
        if (q->count < QUEUE_LENGTH) {
            POWER_BROADCAST message = { PBT_TRANSITION, on ? POWER_STATE_ON : POWER_STATE_OFF, 0 };
            q->messages[(q->head + q->count++) % QUEUE_LENGTH] = message;
            pthread_cond_broadcast(&q->arrived);
        }
        pthread_mutex_unlock(&q->lock);
    }
}

/* Watches the device file: a change of its Power= line is a power transition, and each Key= line
 * added is one press of that hardware key. */
static void *watch_device(void *unused)
{
    char power[32], last_power[32];
    long keys[256];
    int i, key_count, last_key_count = device_read("Power", last_power, sizeof last_power, NULL, 0);
    for (;;) {
        usleep(300000);
        key_count = device_read("Power", power, sizeof power, keys, 256);
        if (strcmp(power, last_power) != 0) {
            snprintf(last_power, sizeof last_power, "%s", power);
            broadcast_power(strcmp(power, "off") != 0);
        }
        for (i = last_key_count; i < key_count && i < 256; i++) {
            keybd_event((uint8_t)keys[i], 0, 0, 0);
            keybd_event((uint8_t)keys[i], 0, KEYEVENTF_KEYUP, 0);
        }
        last_key_count = key_count;
    }
    return NULL;
}

__attribute__((constructor)) static void start_watching(void)
{
    pthread_t thread;
    pthread_create(&thread, NULL, watch_device, NULL);
    pthread_detach(thread);
}
