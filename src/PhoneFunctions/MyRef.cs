using System.Runtime.InteropServices;

namespace PhoneFunctions
{
    public static class MyRef
    {
        /// <summary>Presses (dwFlags 0) or releases (KEYEVENTF_KEYUP) a key as the phone's hardware would.</summary>
        [DllImport("coredll.dll")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
    }
}
