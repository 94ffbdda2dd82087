using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Microsoft.WindowsMobile.PocketOutlook;
using Microsoft.WindowsMobile.Status;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using PowerFunctions;

namespace CurtainCallControls
{
    public partial class statusBar : System.Windows.Forms.UserControl
    {

        #region Local Variables

        /// <summary>Used to track all of the notes, their IDs and Locations.</summary>
        private ArrayList notes = new ArrayList();

        /// <summary>Used to get and set the different system states.</summary>
        SystemState state;

        /// <summary>Keeps the state notifications that doCharging registers for the control's life.</summary>
        private ArrayList stateChanges = new ArrayList();

        /// <summary>Used to get and estimate the various charging levels.</summary>
        SYSTEM_POWER_STATUS_EX2 systemPwrStat = new SYSTEM_POWER_STATUS_EX2();

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Shows battery percent. do_A2D caps it at 100.
        /// </summary>
        private System.Windows.Forms.ProgressBar retBattery;
        private System.Windows.Forms.Label lblphonename;
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// Indexed by signalDisplay, which gives 0 to 5 for strengths 0 to 100.
        /// </summary>
        private System.Windows.Forms.ImageList phone_signalstrength;
        private System.Windows.Forms.PictureBox phone_signal;
        private System.Windows.Forms.PictureBox wifi_signal;
        /// <summary>
        /// Indexed by wifiSignallevel, which returns 0 to 7, so this list needs at least eight
        /// images.
        /// </summary>
        private System.Windows.Forms.ImageList wifi_signalstrength;
        private System.Windows.Forms.Label lblphonetype;
        /// <summary>
        /// Shown while the power battery state text contains "AC".
        /// </summary>
        private System.Windows.Forms.PictureBox pictureError;
        
        #endregion Local Variables

        /// <summary>
        /// This will call the CoreDLL waveOutGetVolume function to return the value of the volume setting.
        /// </summary>
        /// <param name="hwo"></param>
        /// <param name="parm"></param>
        /// <returns>(NOT USED)</returns>
        [DllImport("coredll.dll", EntryPoint = "waveOutGetVolume", SetLastError = true)]
        internal static extern int waveOutGetVolume(IntPtr hwo, ref int parm);

        /// <summary>
        /// Only builds the child controls. Init must be called before the indicators hold real
        /// values.
        /// </summary>
        public statusBar()
        {
            InitializeComponent();
        }

        #region Init Function

        /// <summary>Performs initial setup of the control upon startup.</summary>
        public void Init()
        {
            
            // Setup the charging environment.
            doCharging();

            // Setup the A2D environment.
            this.do_A2D();

            // Setup the phone service status.
            lblphonename.Text = getServiceStatus();

            // Set the the imagelist image.
            phone_signal.Image = phone_signalstrength.Images[signalDisplay(Convert.ToInt16(SystemState.PhoneSignalStrength))];

            // Set the the imagelist image.
            wifi_signal.Image = wifi_signalstrength.Images[wifiSignallevel()];

            // Setup the phone type environment.
            phonetypeDisplay();
        }
        #endregion Init Function

        /// <summary>Registers the change handlers that keep the indicators current.</summary>
        private void doCharging()
        {
            watchState(SystemProperty.PowerBatteryState, Battery_Charging);
            watchState(SystemProperty.PowerBatteryStrength, batterySignal);
            watchState(SystemProperty.PhoneHomeService, signal_change);
            watchState(SystemProperty.PhoneRoaming, signal_change);
            watchState(SystemProperty.PhoneNoService, signal_change);
            watchState(SystemProperty.PhoneSearchingForService, signal_change);
            watchState(SystemProperty.PhoneSignalStrength, signalStrength_change);
        }

        private void watchState(SystemProperty property, ChangeEventHandler handler)
        {
            state = new SystemState(property);
            state.Changed += handler;
            stateChanges.Add(state);
        }

        #region Refresh Control

        /// <summary>
        /// Repeats Init except doCharging, and updates the signal before the battery.
        /// </summary>
        public void RefreshControls()
        {


            // Setup the phone service status.
            lblphonename.Text = getServiceStatus();

            // Set the the imagelist image.
            phone_signal.Image = phone_signalstrength.Images[signalDisplay(Convert.ToInt16(SystemState.PhoneSignalStrength))];

            // Setup the charging environment.
            do_A2D();

            
            

            // Set the the imagelist image.
            wifi_signal.Image = wifi_signalstrength.Images[wifiSignallevel()];

            // Setup the phone type environment.
            phonetypeDisplay();
        }


        /// <summary>This will refresh the phone type display when the charging state changes.</summary>
        /// <param name="sender">System object (ignored).</param>
        /// <param name="args">Event handler arguments (ignored).</param>
        private void Battery_Charging(object sender, ChangeEventArgs args)
        {
            // A charging change refreshes only the network type label.
            phonetypeDisplay();
        }
        #endregion Refresh Control

        #region Signal Display
        /// <summary>This will refresh the phone service status label.</summary>
        /// <param name="sender">System object (ignored).</param>
        /// <param name="args">Event handler arguments (ignored).</param>
        void signal_change(object sender, ChangeEventArgs args)
        {
            lblphonename.Text = getServiceStatus();
        }

        /// <summary>
        /// This will read the phone service status.
        /// </summary>
        /// <returns>A string showing the phone service status.</returns>
        private string getServiceStatus()
        {
            string sReturnValue;
            // Checked in order and the first true flag wins, so home service takes precedence over
            // roaming, roaming over no service, and so on.
            if (SystemState.PhoneHomeService == true)
                sReturnValue = "Home";
            else if (SystemState.PhoneRoaming == true)
                sReturnValue = "Roaming";
            else if (SystemState.PhoneNoService == true)
                sReturnValue = "No Signal";
            else if (SystemState.PhoneSearchingForService == true)
                sReturnValue = "Out of Service";
            else
                sReturnValue = "Unknown";
            
            return sReturnValue;
        }

        /// <summary>This will refresh the phone signal image when no call is coming in.</summary>
        /// <param name="sender">System object (ignored).</param>
        /// <param name="args">Event handler arguments (ignored).</param>
        void signalStrength_change(object sender, ChangeEventArgs args)
        {
            // The signal image is left unchanged while a call is incoming.
            if (SystemState.PhoneIncomingCall == false)
            {
                phone_signal.Image = phone_signalstrength.Images[signalDisplay(Convert.ToInt16(SystemState.PhoneSignalStrength))];
            }
        }

        /// <summary>
        /// This will read the signal level for the phone carrier and then return its value as seen in the signal_display image locations.
        /// </summary>
        /// <param name="_iSignalLevel">The signal level from the device.</param>
        /// <returns>The value for the imagelist indicating which bar level to display per the findings.</returns>
        private int signalDisplay(int _iSignalLevel)
        {
            
            double temp;
            int iReturnValue;

            // Index 0 is used whenever a call is incoming, whatever the strength.
            if (SystemState.PhoneIncomingCall == true)
            {
                // do nothing, we are on a call.;
                return 0;
            }
            else
            {
                // Divides by 20 and rounds half to even, so 47 gives 2.35 and index 2, 50 gives
                // 2.5 and index 2, and 70 gives 3.5 and index 4. Values above 100 give indexes
                // above 5.
                temp = Convert.ToDouble(_iSignalLevel) / 20;
                temp = Math.Round(temp, 0);
            
                iReturnValue = Convert.ToInt16(temp);
            }

            return iReturnValue;
        }
        #endregion Signal Display

        #region Charging
        /// <summary>This will trigger an event when a battery is attached or when the device boots up and checks its charging state.</summary>
        /// <param name="sender">System object (ignored).</param>
        /// <param name="args">Event handler arguments (ignored).</param>
        private void batterySignal(object sender, ChangeEventArgs args)
        {
            
            // A battery change refreshes only the battery bar and the error icon.
            do_A2D();
        }

        /// <summary>
        /// This will retrieve the battery charge percent and set the visibility of the error icon.
        /// </summary>
        private void do_A2D()
        {
            // Get the system power status.
            systemPwrStat = CoreDLL.GetSystemPowerStatus();

            // Get the battery life percentage from the power status.
            int sps = systemPwrStat.BatteryLifePercent;

            // Check that the power level doesn't exceed a 100% value.
            if (sps <= 100)
                retBattery.Value = sps;
            else
                retBattery.Value = 100;

            // Set the visibility of the error icon.
            if (SystemState.PowerBatteryState.ToString().Contains("AC"))
                pictureError.Visible = true;
            else
                pictureError.Visible = false;
        }
        #endregion Charging

        #region Other Functions
        /// <summary>This will return the image index for the wifi display.</summary>
        private int wifiSignallevel()
        {
            object value;
            string status;
            // A missing value yields the "" default. If the key itself is missing, GetValue
            // returns null and the ToString call below throws.
            value = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\System\\State\\Hardware", "Wi-Fi Signal", "");
            status = value.ToString();
            // A Wi-Fi signal text returns index 6 or 7 at once, and the later checks are skipped.
            if (status.Contains("Association OK Signal OK"))
                return 6;
            else if (status.Contains("Association OK Signal Bad"))
                return 7;
            // Reached only when the Wi-Fi text matches neither pattern. "Charging" maps to 6 and
            // "Full" maps to 7.
            value = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\System\\State\\Hardware", "External Power", "");
            status = value.ToString();
            if (status.Contains("Charging"))
                return 6;
            else if (status.Contains("Full"))
                return 7;
            // Only these exact values give indexes 1 to 5, and any other value gives 0.
            int sound = 0;
            waveOutGetVolume(IntPtr.Zero, ref sound);
            if (sound == 0)
                return 0;
            else if (sound == 0x33333333)
                return 1;
            else if (sound == 0x66666666)
                return 2;
            else if (sound == unchecked((int)0x99999999))
                return 3;
            else if (sound == unchecked((int)0xcccccccc))
                return 4;
            else if (sound == unchecked((int)0xffffffff))
                return 5;
            else
                return 0;
        }

        private void WifiVolume_Changed(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// The first available network in this order sets the label, and "XXX" remains when none is
        /// reported.
        /// </summary>
        private void phonetypeDisplay()
        {
            string _thisDeviceNetwork = "XXX";
            if (SystemState.CellularSystemAvailableEvdo == true)
                _thisDeviceNetwork = "evdo";
            else if (SystemState.CellularSystemAvailableEdge)
                _thisDeviceNetwork = "EDGE";
            else if (SystemState.CellularSystemAvailable1xrtt)
                _thisDeviceNetwork = "1xRTT";
            else if (SystemState.CellularSystemAvailableEvdv)
                _thisDeviceNetwork = "evdv";
            else if (SystemState.CellularSystemAvailableHsdpa)
                _thisDeviceNetwork = "3G";
            else if (SystemState.CellularSystemAvailableUmts)
                _thisDeviceNetwork = "UMTS";
            else if (SystemState.CellularSystemAvailableGprs)
                _thisDeviceNetwork = "GPRS/CSD";

            // GPRS/CSD or no network is drawn in regular Khaki on Black, and any other network in
            // bold Black on White.
            if (_thisDeviceNetwork.Equals("GPRS/CSD") | _thisDeviceNetwork.Equals("XXX"))
            {
                lblphonetype.BackColor = System.Drawing.Color.Black;
                lblphonetype.ForeColor = System.Drawing.Color.Khaki;
                lblphonetype.Font = new Font(lblphonetype.Font.Name, lblphonetype.Font.Size, FontStyle.Regular
               );
            }
            else
            {
                lblphonetype.BackColor = System.Drawing.Color.White;
                lblphonetype.ForeColor = System.Drawing.Color.Black;
                lblphonetype.Font = new Font(lblphonetype.Font.Name, lblphonetype.Font.Size, FontStyle.Bold
               );
            }

            // Update Phone Letters
            lblphonetype.Text = _thisDeviceNetwork;
        }

        private void pictureBox4_Click(object sender, EventArgs e)
        {

        }

        private void pictureBox2_Click(object sender, EventArgs e)
        {

        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
