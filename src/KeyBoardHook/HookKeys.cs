using System;
using System.Runtime.InteropServices;

namespace KeyBoardHook
{
    /// <summary>
    /// The phone's low-level keyboard hook. Each key event raises HookEvent; an event a handler
    /// marks Handled is swallowed, any other goes on down the hook chain.
    /// </summary>
    public class HookKeys
    {
        public delegate void HookEventHandler(HookEventArgs e, KeyBoardInfo keyBoardInfo);
        public event HookEventHandler HookEvent;

        private delegate int HookProc(int code, IntPtr wParam, IntPtr lParam);
        private const int WH_KEYBOARD_LL = 20;
        private HookProc hookProc;
        private IntPtr hHook = IntPtr.Zero;

        [DllImport("coredll.dll")]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, int dwThreadId);
        [DllImport("coredll.dll")]
        private static extern int CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);
        [DllImport("coredll.dll")]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);

        public HookKeys()
        {
            // Kept in a field so the collector never frees the delegate the phone calls.
            hookProc = new HookProc(HookProcedure);
        }

        /// <summary>Installs the hook; does nothing while it is already installed.</summary>
        public void Start()
        {
            if (hHook == IntPtr.Zero)
            {
                hHook = SetWindowsHookEx(WH_KEYBOARD_LL, hookProc, IntPtr.Zero, 0);
            }
        }

        /// <summary>Removes the hook; does nothing while it is not installed.</summary>
        public void Stop()
        {
            if (hHook != IntPtr.Zero)
            {
                UnhookWindowsHookEx(hHook);
                hHook = IntPtr.Zero;
            }
        }

        private int HookProcedure(int code, IntPtr wParam, IntPtr lParam)
        {
            if (code >= 0 && HookEvent != null)
            {
                HookEventArgs args = new HookEventArgs();
                args.Code = code;
                args.wParam = wParam;
                args.lParam = lParam;
                KeyBoardInfo info = new KeyBoardInfo();
                info.vkCode = Marshal.ReadInt32(lParam, 0);
                info.scanCode = Marshal.ReadInt32(lParam, 4);
                info.flags = Marshal.ReadInt32(lParam, 8);
                info.time = Marshal.ReadInt32(lParam, 12);
                HookEvent(args, info);
                if (args.Handled)
                {
                    return 1;
                }
            }
            return CallNextHookEx(hHook, code, wParam, lParam);
        }
    }
}
