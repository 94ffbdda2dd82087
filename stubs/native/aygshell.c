/* Stand-in for the phone's aygshell.dll: SndSetSound prints the sound type it was given. */
#include <stdint.h>
#include <stdio.h>

typedef struct {
    uint16_t szPathName[260];
    uint16_t szDisplayName[260];
    int32_t sstType;
} SNDFILEINFO;

uint32_t SndSetSound(int32_t event, const SNDFILEINFO *sound, int temporary)
{
    static const char *types[] = { "On", "File", "Vibrate", "None" };
    int32_t type = sound->sstType;
    printf("aygshell: SndSetSound(event %d, sound type %s)\n", event, type >= 0 && type < 4 ? types[type] : "?");
    fflush(stdout);
    return 0;
}
