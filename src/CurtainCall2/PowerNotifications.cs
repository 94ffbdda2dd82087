/*
 * Start opens an unnamed queue this class reads from, asks for every power notification to be
 * posted to it, and starts one background reader; Stop clears the running flag and releases both
 * handles. The reader turns each on or off transition, together with the AC line status, into
 * powerState. powerState is written and powerChanged raised on the reader thread, not on the
 * caller's.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace CurtainCall2
{
    /// <summary>
    /// Reads the phone's power notifications on a background thread. On each transition it sets
    /// powerState and raises powerChanged; "cradle" states mean external power is connected.
    /// </summary>
    public class PowerNotifications
    {
        public enum PowerState
        {
            powerOn,
            powerOff,
            cradlePowerOn,
            cradlePowerOff
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MSGQUEUEOPTIONS
        {
            public int dwSize;
            public int dwFlags;
            public int dwMaxMessages;
            public int cbMaxMessage;
            public bool bReadAccess;
        }

        [DllImport("coredll.dll")]
        private static extern IntPtr CreateMsgQueue(string szName, ref MSGQUEUEOPTIONS pOptions);
        [DllImport("coredll.dll")]
        private static extern IntPtr RequestPowerNotifications(IntPtr hMsgQ, int Flags);
        [DllImport("coredll.dll")]
        private static extern bool ReadMsgQueue(IntPtr hMsgQ, byte[] lpBuffer, int cbBufferSize, out int lpNumberOfBytesRead, int dwTimeout, out int pdwFlags);
        [DllImport("coredll.dll")]
        private static extern bool StopPowerNotifications(IntPtr h);
        [DllImport("coredll.dll")]
        private static extern bool CloseMsgQueue(IntPtr hMsgQ);

        /// <summary>
        /// All bits set asks for every notification type; the reader does its own filtering
        /// afterwards.
        /// </summary>
        private const int POWER_NOTIFY_ALL = unchecked((int)0xFFFFFFFF);
        private const int PBT_TRANSITION = 0x00000001;
        private const int POWER_STATE_ON = 0x00010000;
        private const int POWER_STATE_OFF = 0x00020000;
        /// <summary>
        /// Size in bytes of both the queue's largest message and the read buffer; the reader takes
        /// the message type from offset 0 and the state flags from offset 4.
        /// </summary>
        private const int MessageSize = 64;

        public event EventHandler powerChanged;
        public PowerState powerState = PowerState.powerOn;
        private IntPtr hQueue = IntPtr.Zero;
        private IntPtr hNotifications = IntPtr.Zero;
        /// <summary>
        /// Volatile so the reader loop sees Stop's write without a lock; it also keeps Start and
        /// Stop from acting twice in a row.
        /// </summary>
        private volatile bool running;

        public void Start()
        {
            if (running)
            {
                return;
            }
            MSGQUEUEOPTIONS options = new MSGQUEUEOPTIONS();
            options.dwSize = Marshal.SizeOf(options);
            options.cbMaxMessage = MessageSize;
            options.bReadAccess = true;
            hQueue = CreateMsgQueue(null, ref options);
            hNotifications = RequestPowerNotifications(hQueue, POWER_NOTIFY_ALL);
            running = true;
            Thread reader = new Thread(ReadNotifications);
            reader.IsBackground = true;
            reader.Start();
        }

        public void Stop()
        {
            if (!running)
            {
                return;
            }
            // Clearing running first lets the reader loop end once its current read returns.
            running = false;
            StopPowerNotifications(hNotifications);
            CloseMsgQueue(hQueue);
        }

        private void ReadNotifications()
        {
            byte[] message = new byte[MessageSize];
            int read;
            int flags;
            while (running)
            {
                // A failed read, including the one-second timeout, just loops again, so the thread
                // notices running turning false within about a second.
                if (!ReadMsgQueue(hQueue, message, MessageSize, out read, 1000, out flags))
                {
                    continue;
                }
                int stateFlags = BitConverter.ToInt32(message, 4);
                // Skips messages that are not transitions and transitions carrying neither the on
                // nor the off flag, leaving powerState unchanged.
                if (BitConverter.ToInt32(message, 0) != PBT_TRANSITION || (stateFlags & (POWER_STATE_ON | POWER_STATE_OFF)) == 0)
                {
                    continue;
                }
                // ACLineStatus 1 means external power is connected and picks the cradle variant;
                // if both on and off flags are set, off wins because it is tested first.
                bool cradle = PowerFunctions.CoreDLL.GetSystemPowerStatus().ACLineStatus == 1;
                if ((stateFlags & POWER_STATE_OFF) != 0)
                {
                    powerState = cradle ? PowerState.cradlePowerOff : PowerState.powerOff;
                }
                else
                {
                    powerState = cradle ? PowerState.cradlePowerOn : PowerState.powerOn;
                }
                if (powerChanged != null)
                {
                    powerChanged(this, EventArgs.Empty);
                }
            }
        }
    }
}
