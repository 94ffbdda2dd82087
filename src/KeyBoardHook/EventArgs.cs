using System;

namespace KeyBoardHook
{
    /// <summary>
    /// Carries the raw hook code and message parameters. A handler sets Handled to mark the event
    /// as consumed.
    /// </summary>
    public class HookEventArgs : EventArgs
    {
        public int Code; //hook code

        public IntPtr wParam; //WPARAM argument

        public IntPtr lParam; //LPARAM argument

        public bool Handled;
        
        public HookEventArgs()
        {
            Handled = false;
        }
    }

    public class KeyBoardInfo
    {
        public int vkCode;

        public int scanCode;

        public int flags;

        public int time;
    }
}
