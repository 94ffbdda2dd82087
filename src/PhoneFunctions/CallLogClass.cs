using System;
using System.Runtime.InteropServices;

namespace PhoneFunctions
{
    /// <summary>
    /// P/Invoke declarations for the phone.dll call log. The handle from PhoneOpenCallLog is what
    /// PhoneGetCallLogEntry and PhoneCloseCallLog take.
    /// </summary>
    public static class phonelog
    {
        [DllImport("phone.dll", SetLastError = true)]
        extern static int PhoneOpenCallLog(ref IntPtr pCallLogHandle);

        [DllImport("phone.dll", SetLastError = true)]
        extern static int PhoneCloseCallLog(IntPtr hCalllog);

        [DllImport("phone.dll", SetLastError = true)]
        extern static int PhoneGetCallLogEntry(IntPtr hCallLog, ref CALLLOGENTRY callLogEntry);


        private static CALLLOGENTRY makeCallLogEntry()
        {
            CALLLOGENTRY cle = new CALLLOGENTRY();
            return cle;
        }

        /// <summary>
        /// Passed by ref to PhoneGetCallLogEntry, so field order and widths set the layout the
        /// native call reads and writes. Reordering or retyping a field shifts every field after
        /// it.
        /// </summary>
        public struct CALLLOGENTRY
        {
            public uint cbSize;
            public ulong ftStartTime;
            public ulong ftEndTime;
            public short iom;
            public bool fOutgoing;
            public bool fConnected;
            public bool fEnded;
            public bool fRoam;
            public short cidt; // CALLLOGENTRY_IDTYPE
            /// <summary>
            /// These text fields are native pointers, so reading them needs marshalling from the
            /// pointer.
            /// </summary>
            public IntPtr pszNumber;
            public IntPtr pszName;
            public IntPtr pszNameType;
            public IntPtr pszNote;
        }
    }

    public static class hardwareButtons
    {
        /// <summary>
        /// The lock and unlock buttons are identified by the F1 to F4 key codes.
        /// </summary>
        private const int buttonUnlockLeft = (int)System.Windows.Forms.Keys.F1;
        private const int buttonUnlockCenter = (int)System.Windows.Forms.Keys.F2;
        private const int buttonUnlockRight = (int)System.Windows.Forms.Keys.F3;
        private const int buttonLock = (int)System.Windows.Forms.Keys.F4;

        public static void Lock()
        {

        }

        public static void Unlock()
        {
        }
    }
}
