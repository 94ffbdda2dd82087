/*
 * Switches the device sound profile through platform calls. Each method fills a new SNDFILEINFO
 * with a single sound type (on, vibrate or none) and applies it to all sound events through
 * SndSetSound, passing true for TempChange. It then calls AudioUpdateFromRegistry.
 */
using System;
using System.Runtime.InteropServices;

namespace PhoneFunctions
{
    public static class phoneProfile
    {
        /// <summary>
        /// This entire function set uses .NET Compact Framework P/Invokes and Enums to change
        /// the phone profile settings.
        /// </summary>
        [DllImport("aygshell.dll", SetLastError = true)]
        static extern uint SndSetSound(SND_EVENT Index, ref SNDFILEINFO pSound, bool TempChange);
        [DllImport("coredll.dll")]
        public static extern void AudioUpdateFromRegistry();

        public static void SetProfileNormal()
        {
            // A fresh struct is used on each call, so only sstType is set and every other field
            // keeps its default.
            SNDFILEINFO sndfi = new SNDFILEINFO();
            sndfi.sstType = SND_SOUNDTYPE.On;
            SndSetSound(SND_EVENT.All, ref sndfi, true);
            AudioUpdateFromRegistry();
        }

        public static void SetProfileVibrate()
        {
            SNDFILEINFO sndfi = new SNDFILEINFO();
            sndfi.sstType = SND_SOUNDTYPE.Vibrate;
            SndSetSound(SND_EVENT.All, ref sndfi, true);
            AudioUpdateFromRegistry();
        }

        public static void SetProfileMuted()
        {
            SNDFILEINFO sndfi = new SNDFILEINFO();
            sndfi.sstType = SND_SOUNDTYPE.None;
            SndSetSound(SND_EVENT.All, ref sndfi, true);
            AudioUpdateFromRegistry();
        }
    }
}
