/* Stand-in for the phone's toolhelp.dll: a process snapshot of this machine's /proc, its entries
 * laid out as ProcessCE's ProcessEntry under Mono (CharSet.Auto is 8-bit there). */
#include <ctype.h>
#include <dirent.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

typedef struct {
    uint32_t dwSize, cntUsage, th32ProcessID, th32DefaultHeapID, th32ModuleID, cntThreads,
        th32ParentProcessID;
    int32_t pcPriClassBase;
    uint32_t dwFlags;
    char szExeFile[260];
    uint32_t th32MemoryBase, th32AccessKey;
} PROCESSENTRY32;

typedef struct { int count, next; int pids[]; } SNAPSHOT;

intptr_t CreateToolhelp32Snapshot(uint32_t flags, uint32_t processId)
{
    DIR *proc = opendir("/proc");
    struct dirent *entry;
    SNAPSHOT *snapshot;
    int room = 1024;
    if (!proc) return -1;
    snapshot = malloc(sizeof *snapshot + room * sizeof(int));
    snapshot->count = snapshot->next = 0;
    while ((entry = readdir(proc)))
        if (isdigit((unsigned char)entry->d_name[0])) {
            if (snapshot->count == room) snapshot = realloc(snapshot, sizeof *snapshot + (room *= 2) * sizeof(int));
            snapshot->pids[snapshot->count++] = atoi(entry->d_name);
        }
    closedir(proc);
    return (intptr_t)snapshot;
}

/* Fills the entry from /proc/PID/stat and exe; a process gone since the snapshot is skipped. */
int Process32Next(intptr_t handle, PROCESSENTRY32 *entry)
{
    SNAPSHOT *snapshot = (SNAPSHOT *)handle;
    char path[64], stat[1024], *fields;
    unsigned long long start_code = 0;
    int parent = 0, threads = 0;
    if (entry->dwSize < sizeof *entry) return 0;
    while (snapshot->next < snapshot->count) {
        int pid = snapshot->pids[snapshot->next++];
        FILE *file;
        ssize_t length;
        snprintf(path, sizeof path, "/proc/%d/stat", pid);
        if (!(file = fopen(path, "r"))) continue;
        length = (ssize_t)fread(stat, 1, sizeof stat - 1, file);
        fclose(file);
        stat[length < 0 ? 0 : length] = 0;
        if (!(fields = strrchr(stat, ')'))) continue;
        sscanf(fields + 2, "%*c %d %*d %*d %*d %*d %*u %*u %*u %*u %*u %*u %*u %*d %*d %*d %*d %d %*d %*u %*u %*d %*u %llu",
               &parent, &threads, &start_code);
        memset(&entry->cntUsage, 0, sizeof *entry - sizeof entry->dwSize);
        entry->th32ProcessID = (uint32_t)pid;
        entry->th32ParentProcessID = (uint32_t)parent;
        entry->cntThreads = (uint32_t)threads;
        entry->th32MemoryBase = (uint32_t)start_code;
        snprintf(path, sizeof path, "/proc/%d/exe", pid);
        length = readlink(path, entry->szExeFile, sizeof entry->szExeFile - 1);
        entry->szExeFile[length < 0 ? 0 : length] = 0;
        return 1;
    }
    return 0;
}

int Process32First(intptr_t handle, PROCESSENTRY32 *entry)
{
    ((SNAPSHOT *)handle)->next = 0;
    return Process32Next(handle, entry);
}

int CloseToolhelp32Snapshot(intptr_t handle)
{
    free((SNAPSHOT *)handle);
    return 1;
}
