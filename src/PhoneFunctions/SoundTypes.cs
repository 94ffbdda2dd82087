/*
 * Types handed to the native sound call. SNDFILEINFO marshals as Unicode with its fields in order:
 * two inline 260-character strings, then the sound type.
 */
using System.Runtime.InteropServices;

namespace PhoneFunctions
{
    /// <summary>The aygshell sound events, types and record that SndSetSound takes.</summary>
    public enum SND_EVENT
    {
        All
    }

    public enum SND_SOUNDTYPE
    {
        /// <summary>
        /// Values run from 0 in declaration order and reach native code as numbers, so the order
        /// matters.
        /// </summary>
        On,
        File,
        Vibrate,
        None
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct SNDFILEINFO
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szPathName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;
        public SND_SOUNDTYPE sstType;
    }
}
