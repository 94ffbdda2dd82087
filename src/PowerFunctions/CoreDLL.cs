/*
 * Reads the battery state by filling a new SYSTEM_POWER_STATUS_EX2 through coredll. It passes the
 * marshalled size and fUpdate true, so the values are fetched afresh rather than cached.
 */
using System.Runtime.InteropServices;

namespace PowerFunctions
{
    public static class CoreDLL
    {
        [DllImport("coredll.dll")]
        private static extern uint GetSystemPowerStatusEx2([In, Out] SYSTEM_POWER_STATUS_EX2 pSystemPowerStatusEx2, uint dwLen, bool fUpdate);

        /// <summary>The battery and external power status, read afresh from the device.</summary>
        public static SYSTEM_POWER_STATUS_EX2 GetSystemPowerStatus()
        {
            SYSTEM_POWER_STATUS_EX2 status = new SYSTEM_POWER_STATUS_EX2();
            GetSystemPowerStatusEx2(status, (uint)Marshal.SizeOf(status), true);
            return status;
        }
    }
}
