using System.Collections.Generic;

namespace PhoneFunctions
{
    public static class PhoneCall
    {
        #region Constants
        //End Call or Turn Off Ringer key Constants
        /// <summary>
        /// this is a virtual keypress assigned to the End Key which
        /// this module depends on to be pressed
        /// </summary>
        private const int VK_TEND = 0x73; //End Key function
        // Answer / Send Keys
        private const int VK_TTALK = 0x72; //Talk Key, F3
        private const int KEYEVENTF_KEYUP = 0x2;
        #endregion
        #region Entities
        /// <summary>
        /// Stores the blacklisted numbers
        /// </summary>

        static public List<string> BannedList = new List<string>();
        #endregion
        
        /// <summary>
        /// This is used to block or allow a caller
        /// to go to voicemail or call back.  This function basically
        /// fires off an F4 key press if the caller is to go to voicemail
        /// </summary>
        static public void Drop()
        {
            // A key-down followed by a key-up flagged KEYEVENTF_KEYUP makes one complete press.
            // Without the key-up, the key would stay reported as held.
            MyRef.keybd_event(VK_TEND, 0, 0, 0);
            MyRef.keybd_event(VK_TEND, 0, KEYEVENTF_KEYUP, 0);
        }

        /// <summary>
        /// Fires off an F3 KeyPress
        /// </summary>
        static public void Answer()
        {
            // Same down-then-up pair as Drop, so the key is not left held.
            MyRef.keybd_event(VK_TTALK, 0, 0, 0);
            MyRef.keybd_event(VK_TTALK, 0, KEYEVENTF_KEYUP, 0);
        }
    }
}
