/*
 * Runs a full-screen, topmost lock screen that shows the time and date and, during an incoming
 * call, the caller's name, number and photo. Phone-state notifications and power events call
 * updateInterface, which can show the form and start a keyboard hook that swallows hardware keys.
 * Dragging down the form past PctToUnlock percent of its height calls unlockScreen, which hides
 * the form, brings back another window found by class name and stops the hook. On the photo, a
 * downward drag answers a ringing call and unlocks, and a sideways drag drops it. Settings come
 * from two DataSets read at load: settingsApply copies one into fields, and the other is kept in
 * ds as a list of windows whose presence stops the form from showing.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.WindowsMobile.Status;

namespace CurtainCall2
{
    public partial class Form1 : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.Panel pnlDate;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.Label lblCallerInfo;
        private System.Windows.Forms.PictureBox picX;
        private System.Windows.Forms.PictureBox picPhoto;
        /// <summary>
        /// Its DoNotDisturb flag is kept equal to the form's DoNotDisturb by settingsApply and the
        /// "top" choice in picX_DoubleClick.
        /// </summary>
        private CellContactNotification cellNotify;
        private CurtainCallControls.statusBar statusBar1;
        private MyUserControls.CalendarTask calTask;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;

        /// <summary>
        /// Windows CE imports used by doNotShowForm and doNotShowInterface to hide this window and
        /// show another one directly through its handle.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "FindWindow")]
        private extern static IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("coredll.dll", EntryPoint = "ShowWindow")]
        static extern IntPtr ShowWindow(IntPtr hWnd, int nCmdShow);
        /// <summary>
        /// Virtual-key codes compared with info.vkCode in HookKeysHandler, which acts on six of
        /// them: End, Talk, Back, both volume keys and Power.
        /// </summary>
        public enum KeyCodes
        {
            VK_THOME = 0x5B,
            VK_TPOWER = 0x81,
            VK_TBACK = 0x1B,
            VK_TTALK = 0x72,
            VK_TEND = 0x73,
            VK_TRECORD = 0x79,
            VK_TVOLUMEUP = 0x75,
            VK_TVOLUMEDOWN = 0x76,
            VK_TFLIP = 0x80,
            VK_VOICEDIAL = 0x87,
            VK_ROCKER = 0x83,
            VK_TSOFT1 = 0x70,
            VK_TSOFT2 = 0x71,
            VK_APP1 = 0xC1,
            VK_APP2 = 0xC2,
            VK_APP3 = 0xC3,
            VK_APP4 = 0xC4,
            VK_APP5 = 0xC5,
            VK_APP6 = 0xC6
        }
        /// <summary>
        /// True only while a press that began on the form itself is held; updateInterface will not
        /// show the form while it is true.
        /// </summary>
        public bool MouseDownNow = false;
        /// <summary>
        /// Y position where the current press began, written by both the form's and the photo's
        /// MouseDown handlers.
        /// </summary>
        public int MouseStartYPos = 0;
        /// <summary>
        /// Filled by integer division, so it only holds whole percentages even though it is a
        /// float, and both drag handlers overwrite it.
        /// </summary>
        public float ScreenPctTraverse = 0;
        /// <summary>
        /// Default unlock distance, replaced by the "CurtainCall/PctToUnlock" setting.
        /// </summary>
        public int PctToUnlock = 45;
        public bool CanDeactivate = false;
        ArrayList arrNewMessageSender = new ArrayList();
        private System.Windows.Forms.ImageList imgAniAlert;

        /// <summary>
        /// Each watchState call replaces this with a new SystemState, so it only refers to the last
        /// one registered; stateNotifications holds them all.
        /// </summary>
        public Microsoft.WindowsMobile.Status.SystemState SystemStatus;
        /// <summary>
        /// True while a press that began on the caller photo is held, which arms the answer and
        /// drop gestures.
        /// </summary>
        public bool CallDispoMouseDown = false;
        public int MouseStartXPos = 0;
        public float ScreenXPctTraverse = 0;
        public string CCVersion = AppStorage.Display.AppVersion;
        public bool bBlockHardwareKeys = true;
        /// <summary>
        /// Its powerChanged event leads to CheckPhoneAgain through PowerStatusHandler; it is
        /// stopped only on the "close" choice.
        /// </summary>
        private PowerNotifications pwrN = new PowerNotifications();
        /// <summary>
        /// Created in the constructor, but the hook only runs between installHook and
        /// uninstallHook, and every intercepted key goes to HookKeysHandler.
        /// </summary>
        private KeyBoardHook.HookKeys hKeyBoardHooks;
        private CurtainCallControls.CurtainCallXML cLoadSettingsXML = new CurtainCallControls.CurtainCallXML();
        /// <summary>
        /// Blocking-window table read at load: in Tables[0], column 0 is a window name and column 1
        /// must equal the string "1" for the row to count in checkBlockAppActive.
        /// </summary>
        private DataSet ds = new DataSet();
        /// <summary>
        /// A value of 1 lets a "cradlePowerOff" power state show the form in CheckPhoneAgain.
        /// </summary>
        private short shCPConState = 0;
        /// <summary>
        /// When false, updateInterface and doNotShowForm do nothing while the display is rotated 90
        /// or 270 degrees; when true, Display_ChangeOccurred may unlock on rotation.
        /// </summary>
        private bool bLockPortrait = true;
        private bool bBlockHKEnd = true;
        private bool bBlockHKBack = true;
        /// <summary>
        /// When true, the volume keys pass through the hook while a call is being talked.
        /// </summary>
        private bool bAllowVolumeInCall = true;
        private bool bHideTGInterface = true;
        /// <summary>
        /// When false, incomingCall disables the photo, which turns off its drag gestures.
        /// </summary>
        private bool bShowCallInfo = true;
        /// <summary>
        /// When true, a call being dialled or ending re-shows the form and calls never count as
        /// blocking; when false, updateInterface does nothing during a call.
        /// </summary>
        private bool bBlockCP = true;
        /// <summary>
        /// While true, a call whose incoming state becomes "Ringing" is dropped at once.
        /// </summary>
        public bool DoNotDisturb = false;
        /// <summary>
        /// Dialogs are held in fields so that updateInterface can close them if the lock screen has
        /// to come back while they are open.
        /// </summary>
        private frmClose frmCls;
        private frmSetup frmSet;
        /// <summary>
        /// "Vibrate" selects the vibrate profile when Do Not Disturb is turned on; any other value
        /// selects muted.
        /// </summary>
        private string sVibeMode = "Muted";
        /// <summary>
        /// Read only by HookKeysHandler, where it allows the Power key to be swallowed in
        /// landscape.
        /// </summary>
        private bool bUpdateTime = true;
        private ArrayList stateNotifications = new ArrayList();

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
        /// <summary>
        /// Lays out the form for a 240x320 client area. The form's Text must stay "Curtain Call"
        /// because doNotShowForm finds the window by that title. imgAniAlert holds two fallback
        /// pictures: index 0 is used when reading the caller contact throws, and index 1 is used
        /// when the contact picture's text is empty.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.lblTime = new System.Windows.Forms.Label();
            this.pnlDate = new System.Windows.Forms.Panel();
            this.lblDate = new System.Windows.Forms.Label();
            this.lblCallerInfo = new System.Windows.Forms.Label();
            this.picX = new System.Windows.Forms.PictureBox();
            this.picPhoto = new System.Windows.Forms.PictureBox();
            this.imgAniAlert = new System.Windows.Forms.ImageList();
            this.calTask = new MyUserControls.CalendarTask();
            this.statusBar1 = new CurtainCallControls.statusBar();
            this.cellNotify = new CellContactNotification();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
            this.pnlDate.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTime
            // 
            this.lblTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTime.BackColor = System.Drawing.Color.Black;
            this.lblTime.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.lblTime.ForeColor = System.Drawing.Color.Khaki;
            this.lblTime.Location = new System.Drawing.Point(51, 59);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(138, 43);
            this.lblTime.Text = "00:00";
            this.lblTime.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pnlDate
            // 
            this.pnlDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlDate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(58)))), ((int)(((byte)(58)))), ((int)(((byte)(58)))));
            this.pnlDate.Controls.Add(this.lblDate);
            this.pnlDate.Location = new System.Drawing.Point(47, 54);
            this.pnlDate.Name = "pnlDate";
            this.pnlDate.Size = new System.Drawing.Size(146, 65);
            // 
            // lblDate
            // 
            this.lblDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDate.BackColor = System.Drawing.Color.Black;
            this.lblDate.Font = new System.Drawing.Font("Tahoma", 6F, System.Drawing.FontStyle.Regular);
            this.lblDate.ForeColor = System.Drawing.Color.Khaki;
            this.lblDate.Location = new System.Drawing.Point(4, 48);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(138, 13);
            this.lblDate.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblCallerInfo
            // 
            this.lblCallerInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCallerInfo.BackColor = System.Drawing.Color.Black;
            this.lblCallerInfo.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lblCallerInfo.ForeColor = System.Drawing.Color.Lime;
            this.lblCallerInfo.Location = new System.Drawing.Point(2, 261);
            this.lblCallerInfo.Name = "lblCallerInfo";
            this.lblCallerInfo.Size = new System.Drawing.Size(237, 42);
            this.lblCallerInfo.Text = "Caller Name <Number>";
            this.lblCallerInfo.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblCallerInfo.Visible = false;
            // 
            // picX
            // 
            this.picX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picX.BackColor = System.Drawing.Color.Black;
            this.picX.Image = ((System.Drawing.Image)(resources.GetObject("picX.Image")));
            this.picX.Location = new System.Drawing.Point(220, 7);
            this.picX.Name = "picX";
            this.picX.Size = new System.Drawing.Size(16, 14);
            this.picX.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picX.DoubleClick += new System.EventHandler(this.picX_DoubleClick);
            // 
            // picPhoto
            // 
            this.picPhoto.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.picPhoto.BackColor = System.Drawing.Color.DimGray;
            this.picPhoto.Location = new System.Drawing.Point(46, 114);
            this.picPhoto.Name = "picPhoto";
            this.picPhoto.Size = new System.Drawing.Size(146, 149);
            this.picPhoto.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picPhoto.Visible = false;
            this.picPhoto.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picPhoto_MouseMove);
            this.picPhoto.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picPhoto_MouseDown);
            this.picPhoto.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picPhoto_MouseUp);
            // 
            // imgAniAlert
            // 
            this.imgAniAlert.ImageSize = new System.Drawing.Size(48, 64);
            this.imgAniAlert.Images.Clear();
            this.imgAniAlert.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imgAniAlert.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            // 
            // calTask
            // 
            this.calTask.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.calTask.Location = new System.Drawing.Point(24, 182);
            this.calTask.Name = "calTask";
            this.calTask.Size = new System.Drawing.Size(192, 137);
            this.calTask.TabIndex = 16;
            // 
            // statusBar1
            // 
            this.statusBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.statusBar1.Enabled = false;
            this.statusBar1.Location = new System.Drawing.Point(7, 2);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(209, 24);
            this.statusBar1.TabIndex = 10;
            // 
            // cellNotify
            // 
            this.cellNotify.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cellNotify.BackColor = System.Drawing.Color.Black;
            this.cellNotify.Location = new System.Drawing.Point(32, 119);
            this.cellNotify.Name = "cellNotify";
            this.cellNotify.Size = new System.Drawing.Size(176, 60);
            this.cellNotify.TabIndex = 5;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(240, 31);
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BackColor = System.Drawing.Color.Black;
            this.panel2.Location = new System.Drawing.Point(24, 53);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(192, 263);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.picPhoto);
            this.Controls.Add(this.cellNotify);
            this.Controls.Add(this.lblCallerInfo);
            this.Controls.Add(this.calTask);
            this.Controls.Add(this.statusBar1);
            this.Controls.Add(this.picX);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.pnlDate);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.ForeColor = System.Drawing.Color.White;
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.Text = "Curtain Call";
            this.TopMost = true;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseUp);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseMove);
            this.pnlDate.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Removes the title bar and border and maximises the form. The hook object is created
        /// here, but it does not run until installHook is called.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.WindowState = FormWindowState.Maximized;
            hKeyBoardHooks = new KeyBoardHook.HookKeys();
            DoNotDisturb = false;
        }
        /// <summary>
        /// Turns the vertical drag into a percentage of the form's height and either unlocks or
        /// shows how far is left on the time label.
        /// </summary>
        private void Form1_MouseMove(object sender, MouseEventArgs e)
        {
            // Example: a press at y=50 moved to y=170 on a 320-pixel form gives 120*100/320 = 37,
            // so the label reads "8 left". Dragging upward gives a negative value and a count
            // above PctToUnlock.
            ScreenPctTraverse = ((e.Y - MouseStartYPos) * 100) / this.Height;
            // The comparison is strict, so reaching exactly PctToUnlock percent does not unlock.
            if (MouseDownNow && (ScreenPctTraverse > PctToUnlock))
            {
                BackColor = Color.Black;
                unlockScreen();
            }
            else
            {
                lblTime.Text = (PctToUnlock - ScreenPctTraverse).ToString() + " left";
                lblTime.Refresh();
            }
        }
        private void Form1_MouseDown(object sender, MouseEventArgs e)
        {
            MouseDownNow = true;
            MouseStartYPos = e.Y;
            // The background turns khaki while the press is held, as feedback.
            BackColor = Color.Khaki;
        }
        private void Form1_MouseUp(object sender, MouseEventArgs e)
        {
            MouseDownNow = false;
            MouseStartYPos = 0;
            // "hh" is the 12-hour clock and the text has no AM/PM marker.
            lblTime.Text = DateTime.Now.ToString("hh:mm");
            lblTime.Refresh();
            BackColor = Color.Black;
        }
        public void Time_ChangeOccurred(object sender, Microsoft.WindowsMobile.Status.ChangeEventArgs args)
        {
            lblTime.Text = DateTime.Now.ToString("hh:mm");
            lblDate.Text = DateTime.Now.ToLongDateString();
        }
        /// <summary>
        /// Called when the incoming-call state changes: it may drop the call, shows or hides the
        /// caller label, and always hands on to incomingCall.
        /// </summary>
        public void IncomingCall_ChangeOccurred(object sender, Microsoft.WindowsMobile.Status.ChangeEventArgs args)
        {
            if (DoNotDisturb && args.NewValue.ToString().Equals("Ringing"))
            {
                // The hook is stopped around the drop. installHook then does nothing if the phone
                // still reports an incoming call.
                uninstallHook();
                PhoneFunctions.PhoneCall.Drop();
                installHook();
            }
            // The caller label is shown only when the new state's text is exactly "On".
            if (args.NewValue.ToString().Equals("On"))
            {
                lblCallerInfo.Visible = true;
            }
            else
            {
                lblCallerInfo.Visible = false;
            }
            incomingCall();
        }
        /// <summary>
        /// Fills in the caller label and photo and brings up the lock screen unless a call is
        /// already being talked. Nothing is done while ActiveSync is synchronizing.
        /// </summary>
        public void incomingCall()
        {
            if (Microsoft.WindowsMobile.Status.SystemState.ActiveSyncStatus == Microsoft.WindowsMobile.Status.ActiveSyncStatus.Synchronizing)
            {
                return;
            }
            // Builds "Name <Number>", or "<Unknown> <Number>" when the name is empty; for example,
            // an empty name with number 123 gives "<Unknown> <123>".
            String sCallDetails = "";
            if (!((SystemState.PhoneIncomingCallerName.ToString()).Equals("")))
            {
                sCallDetails += SystemState.PhoneIncomingCallerName + " <";
            }
            else
            {
                sCallDetails += "<Unknown> <";
            }
            sCallDetails += SystemState.PhoneIncomingCallerNumber.ToString() + ">";
            lblCallerInfo.Text = sCallDetails;

            try
            {
                // A NullReferenceException, such as when there is no contact, falls back to alert
                // image 0, but only if the call is still incoming; otherwise the previous image
                // stays.
                picPhoto.Image = (Image)SystemState.PhoneIncomingCallerContact.Picture;
            }
            catch (NullReferenceException)
            {
                if (SystemState.PhoneIncomingCall)
                {
                    picPhoto.Image = imgAniAlert.Images[0];
                }
            }
            // Once a call is being talked, the photo is not shown and the form is not re-shown.
            // picPhoto.Enabled is never set back to true in this path.
            if (!SystemState.PhoneCallTalking)
            {
                picPhoto.Visible = true;
                if (!bShowCallInfo)
                {
                    picPhoto.Enabled = false;
                }
                updateInterface();
            }
        }
        /// <summary>
        /// Skipped while the battery is charging; otherwise it refreshes the controls and shows the
        /// lock screen, or hands on to incomingCall if a call is incoming.
        /// </summary>
        private void resetInterface()
        {
            if (SystemState.PowerBatteryState == Microsoft.WindowsMobile.Status.BatteryState.Charging)
            {
                return;
            }
            if (!SystemState.PhoneIncomingCall)
            {
                loadFromControlPanel();
                updateInterface();
            }
            else
            {
                incomingCall();
            }
        }
        /// <summary>
        /// Clears the call display and drag state and restores the clock. doNotShowInterface then
        /// shows the other window and stops the hook before this form hides.
        /// </summary>
        public void unlockScreen()
        {
            lblCallerInfo.Visible = false;
            picPhoto.Visible = false;

            lblTime.Text = PctToUnlock.ToString() + " left";
            MouseDownNow = false;
            MouseStartYPos = 0;
            lblTime.Text = DateTime.Now.ToString("hh:mm");
            CanDeactivate = true;
            picPhoto.Visible = false;
            lblCallerInfo.Visible = false;
            doNotShowInterface();
            Hide();
        }
        /// <summary>
        /// The order matters. Settings are applied before the controls refresh, and the hook
        /// handler is attached before doNotShowForm starts the hook. The DataSet from the first
        /// path is applied to fields, and the one from the second becomes ds. The form then ends
        /// hidden through ShowWindow, with the hook running unless the landscape check returns
        /// early.
        /// </summary>
        private void Form1_Load(object sender, System.EventArgs e)
        {
            settingsApply(cLoadSettingsXML.xmlFileToDataSet(@"\\NetMDF_Folder\NetMDF\Data\User Settings_fromCC2.xml"));
            ds = cLoadSettingsXML.xmlFileToDataSet(AppStorage.Folder.DataPath + @"\CurtainCall");

            lblTime.Text = DateTime.Now.ToString("hh:mm");
            lblDate.Text = DateTime.Now.ToLongDateString();
            pwrN.powerChanged += new EventHandler(PowerStatusHandler);
            pwrN.Start();
            hKeyBoardHooks.HookEvent += new KeyBoardHook.HookKeys.HookEventHandler(HookKeysHandler);
            loadFromControlPanel();
            // Subscriptions are made once here. Calling it again would add a second set of
            // handlers.
            registerStateNotifications();
            statusBar1.Init();
            statusBar1.RefreshControls();
            cellNotify.Init();
            cellNotify.RefreshControls();
            calTask.Init();
            doNotShowForm();
        }
        /// <summary>
        /// Attaches the form's handlers to the phone's state notifications, kept for the form's life.
        /// </summary>
        private void registerStateNotifications()
        {
            watchState(SystemProperty.Time, Time_ChangeOccurred);
            watchState(SystemProperty.PhoneIncomingCall, IncomingCall_ChangeOccurred);
            watchState(SystemProperty.PhoneIncomingCallerName, CallerName_ChangeOccurred);
            watchState(SystemProperty.PhoneIncomingCallerContact, CallerContact_ChangeOccurred);
            watchState(SystemProperty.PhoneCallTalking, CallTalking_ChangeOccurred);
            watchState(SystemProperty.PhoneCallCalling, NewCall_ChangeOccurred);
            watchState(SystemProperty.DisplayRotation, Display_ChangeOccurred);
            watchState(SystemProperty.PowerBatteryState, BattState_ChangeOccurred);
            watchState(SystemProperty.ActiveApplication, ActiveApp_ChangeOccurred);
        }
        /// <summary>
        /// The SystemState is added to the list so that it stays referenced; without that it could
        /// be garbage-collected and stop raising Changed.
        /// </summary>
        private void watchState(SystemProperty property, ChangeEventHandler handler)
        {
            SystemStatus = new SystemState(property);
            SystemStatus.Changed += handler;
            stateNotifications.Add(SystemStatus);
        }
        /// <summary>
        /// Invoke runs CheckPhoneAgain on the form's UI thread. The error raised before the window
        /// handle exists is recognised by its exact message text and ignored; any other error is
        /// shown in a message box.
        /// </summary>
        private void PowerStatusHandler(object sender, EventArgs e)
        {
            try
            {
                this.Invoke(new EventHandler(CheckPhoneAgain));
            }
            catch(Exception ex)
            {
                if (!Equals(ex.Message, "Invoke or BeginInvoke cannot be called on a control until the window handle has been created."))
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
        /// <summary>
        /// Re-shows the lock screen after a power event. It does nothing during a talked call, for
        /// power states other than the two listed, while charging, or during an incoming call.
        /// </summary>
        private void CheckPhoneAgain(object sender, EventArgs e)
        {
            if (SystemState.PhoneCallTalking)
            {
                return;
            }
            bool bShow = false;
            // The power state is matched by its text: "powerOff" always qualifies, and
            // "cradlePowerOff" qualifies only when shCPConState is 1.
            switch (pwrN.powerState.ToString())
            {
                case "powerOff":
                    bShow = true;
                    break;
                case "cradlePowerOff":
                    if (shCPConState == 1)
                    {
                        bShow = true;
                    }
                    break;
            }
            if (bShow)
            {
                if (SystemState.PowerBatteryState == Microsoft.WindowsMobile.Status.BatteryState.Charging)
                {
                    return;
                }
                if (!SystemState.PhoneIncomingCall)
                {
                    loadFromControlPanel();
                    calTask.RefreshControls();
                    updateInterface();
                }
            }
        }



        /// <summary>
        /// "close" exits, "restart" opens setup and "top" toggles Do Not Disturb. Any other result,
        /// or a non-OK dialog, only disposes the dialog.
        /// </summary>
        private void picX_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // The dialog is kept in frmCls so updateInterface can close it. The Result checks
                // below are separate ifs, not else-ifs.
                frmCls = new frmClose(CCVersion, this);
                if (frmCls.ShowDialog() == DialogResult.OK)
                {
                   if(frmCls.Result.Equals("close"))
                   {
                      // Before exiting, the other window is shown and the hook is stopped, so the
                      // keys are not left blocked.
                      doNotShowInterface();
                      pwrN.Stop();
                      Application.Exit();
                   }
                   if (frmCls.Result.Equals("restart"))
                   {
                       // Cancel reloads ds from the second file. Any other result re-applies the
                       // first file through settingsApply, which does not replace ds.
                       frmSet = new frmSetup(ds);
                       if (frmSet.ShowDialog() == DialogResult.Cancel)
                       {
                           ds = cLoadSettingsXML.xmlFileToDataSet(AppStorage.Folder.DataPath + @"\CurtainCall");
                       }
                       else
                       {
                           settingsApply(cLoadSettingsXML.xmlFileToDataSet(@"\\NetMDF_Folder\NetMDF\Data\User Settings_fromCC2.xml"));
                       }
                       updateInterface();
                       frmSet.Dispose();
                   }
                   if(frmCls.Result.Equals("top"))
                   {
                      // cellNotify.DoNotDisturb decides the direction of the toggle. Turning on
                      // picks the vibrate or muted profile from sVibeMode, and turning off sets
                      // the normal profile.
                      if (cellNotify.DoNotDisturb == false)
                      {
                         cellNotify.DoNotDisturb = true;
                         DoNotDisturb = true;
                         if(sVibeMode.Equals("Vibrate")) {
                             PhoneFunctions.phoneProfile.SetProfileVibrate();
                         }
                         else {
                             PhoneFunctions.phoneProfile.SetProfileMuted();
                         }
                      }
                      else
                      {
                         PhoneFunctions.phoneProfile.SetProfileNormal();
                         cellNotify.DoNotDisturb = false;
                         DoNotDisturb = false;
                      }
                      updateInterface();
                      statusBar1.RefreshControls();
                   }
                }
                // The dialog is disposed after every result, including a non-OK close.
                frmCls.Dispose();
            }
            catch (Exception ex)
            {
               System.Windows.Forms.MessageBox.Show(ex.Message, "CC.frmClose");
            }
        }
        /// <summary>
        /// Unlike the form's drag, the answer threshold here is a fixed 40% of the photo's height.
        /// The drop gesture uses the absolute horizontal distance, so either direction works.
        /// </summary>
        private void picPhoto_MouseMove(object sender, MouseEventArgs e)
        {
            // Example with the 149-pixel photo: a press at y=20 moved to y=85 gives 65*100/149 =
            // 43, which is over 40, so a ringing call is answered and the screen unlocks.
            ScreenPctTraverse = ((e.Y - MouseStartYPos) * 100) / picPhoto.Height;
            if ((CallDispoMouseDown) && (ScreenPctTraverse > 40))
            {
                if (SystemState.PhoneIncomingCall)
                {
                    uninstallHook();
                    // The hook is not restarted after answering. unlockScreen also stops it.
                    PhoneFunctions.PhoneCall.Answer();
                }
                BackColor = Color.Black;
                unlockScreen();
            }
            // Example with the 146-pixel width: a 59-pixel sideways move gives 5900/146 = 40,
            // which is not enough, and 60 pixels gives 41, which drops the call. Both checks run
            // on every move, so a diagonal drag can trigger both.
            ScreenXPctTraverse = (Math.Abs(e.X - MouseStartXPos) * 100) / picPhoto.Width;
            if ((CallDispoMouseDown) && (ScreenXPctTraverse > 40))
            {
                if (SystemState.PhoneIncomingCall)
                {
                    uninstallHook();
                    PhoneFunctions.PhoneCall.Drop();
                    installHook();
                }
                // Dropping only hides the caller views; the form itself stays up.
                picPhoto.Visible = false;
                lblCallerInfo.Visible = false;
                BackColor = Color.Black;
            }
        }
        private void picPhoto_MouseDown(object sender, MouseEventArgs e)
        {
            CallDispoMouseDown = true;
            MouseStartYPos = e.Y;
            MouseStartXPos = e.X;
            BackColor = Color.Khaki;
        }
        private void picPhoto_MouseUp(object sender, MouseEventArgs e)
        {
            CallDispoMouseDown = false;
            MouseStartYPos = 0;
            MouseStartXPos = 0;
            BackColor = Color.Black;
        }
        /// <summary>
        /// Unlike incomingCall, this does not put "&lt;Unknown&gt;" in place of an empty name.
        /// </summary>
        public void CallerName_ChangeOccurred(object sender, Microsoft.WindowsMobile.Status.ChangeEventArgs args)
        {
            lblCallerInfo.Text = SystemState.PhoneIncomingCallerName + " <" + SystemState.PhoneIncomingCallerNumber + ">";
        }
        /// <summary>
        /// Chooses the caller photo. Picture text that is empty gives alert image 1, and a null
        /// contact or picture throws and gives image 0 while the call is incoming.
        /// </summary>
        public void CallerContact_ChangeOccurred(object sender, Microsoft.WindowsMobile.Status.ChangeEventArgs args)
        {
            try
            {
                if (SystemState.PhoneIncomingCallerContact.Picture.ToString().Equals(""))
                {
                    picPhoto.Image = imgAniAlert.Images[1];
                }
                else
                {
                    picPhoto.Image = (Image)SystemState.PhoneIncomingCallerContact.Picture;
                }
            }
            catch (NullReferenceException)
            {
                if (SystemState.PhoneIncomingCall)
                {
                    picPhoto.Image = imgAniAlert.Images[0];
                }
            }
        }
        /// <summary>
        /// A new value whose text is "0" means talking ended; if bBlockCP is on, the lock screen
        /// comes back. The second check casts the value to int, and while hiding is enabled it
        /// hides the named app when the value is 0.
        /// </summary>
        public void CallTalking_ChangeOccurred(object sender, Microsoft.WindowsMobile.Status.ChangeEventArgs args)
        {
            if (bBlockCP && args.NewValue.ToString().Equals("0"))
            {
                updateInterface();
            }
            if (bHideTGInterface && (int)args.NewValue == 0)
            {
                Bralaro.API.ProcessCE.HideApp("TGCommonInterface");
            }
        }
        public void NewCall_ChangeOccurred(object sender, Microsoft.WindowsMobile.Status.ChangeEventArgs args)
        {
            // Nothing is done while any connection or data call is active; otherwise, when
            // dialling begins and bBlockCP is on, the lock screen is shown.
            int iNewCall = SystemState.ConnectionsCount;
            if (iNewCall > 0 || SystemState.PhoneActiveDataCall)
            {
                return;
            }
            if (bBlockCP && args.NewValue.ToString().Equals("Phone_CallDialing"))
            {
                updateInterface();
            }
        }
        /// <summary>
        /// Only acts when bLockPortrait is on, no call is incoming and a keyboard is present. A
        /// rotation of 90 or 270 degrees, of either sign, then unlocks the screen.
        /// </summary>
        public void Display_ChangeOccurred(object sender, Microsoft.WindowsMobile.Status.ChangeEventArgs args)
        {
            if (!bLockPortrait)
            {
                return;
            }
            if (!SystemState.PhoneIncomingCall && SystemState.KeyboardPresent)
            {
                if (args.NewValue.ToString().Equals("On"))
                {
                    return;
                }
                if (SystemState.KeyboardPresent & ((Math.Abs(SystemState.DisplayRotation).Equals(90)) | Math.Abs(SystemState.DisplayRotation).Equals(270)))
                {
                    unlockScreen();
                }
            }
        }
        /// <summary>
        /// Charging unlocks the screen, and resetInterface and CheckPhoneAgain also refuse to show
        /// the form while charging.
        /// </summary>
        public void BattState_ChangeOccurred(object sender, Microsoft.WindowsMobile.Status.ChangeEventArgs args)
        {
            if ((Microsoft.WindowsMobile.Status.BatteryState)args.NewValue == Microsoft.WindowsMobile.Status.BatteryState.Charging)
            {
                unlockScreen();
            }
        }
        /// <summary>
        /// During an incoming call, switching to any application whose name does not end in
        /// "lockapp.exe" brings the lock screen back, except while ActiveSync is synchronizing.
        /// </summary>
        public void ActiveApp_ChangeOccurred(object sender, Microsoft.WindowsMobile.Status.ChangeEventArgs args)
        {
            if (SystemState.ActiveSyncStatus == Microsoft.WindowsMobile.Status.ActiveSyncStatus.Synchronizing)
            {
                return;
            }
            if (SystemState.PhoneIncomingCall && !args.NewValue.ToString().EndsWith("lockapp.exe"))
            {
                updateInterface();
            }
        }
        /// <summary>
        /// Only asks the two controls to refresh; it reads no settings.
        /// </summary>
        private void loadFromControlPanel()
        {
            cellNotify.RefreshControls();
            statusBar1.RefreshControls();
        }
        /// <summary>
        /// Closes any open dialog first, then shows the form only if these checks pass: not
        /// landscape with the lock off, not in a call with bBlockCP off, no press held on the form,
        /// and no blocking window open.
        /// </summary>
        private void updateInterface()
        {
            if (frmCls != null)
            {
                frmCls.Close();
            }
            if (frmSet != null)
            {
                frmSet.Close();
            }
            if (!bLockPortrait && ((Math.Abs(SystemState.DisplayRotation).Equals(90)) | Math.Abs(SystemState.DisplayRotation).Equals(270)))
            {
                return;
            }
            bool bIsCall = SystemState.PhoneCallCalling;
            bool bIsTalk = SystemState.PhoneCallTalking;
            if ((!bBlockCP) && (bIsCall || bIsTalk))
            {
                return;
            }
            if (!MouseDownNow && !checkBlockAppActive())
            {
                // doNotShowForm runs before Show: it hides the soft input panel, hides the window
                // by title and starts the hook, and Show then brings the form back up.
                doNotShowForm();
                Show();
            }
        }
        /// <summary>
        /// Returns true if the window of any enabled row in ds exists. During a call with bBlockCP
        /// on it returns false early, and an empty table also gives false; ds must hold at least
        /// one table.
        /// </summary>
        private bool checkBlockAppActive()
        {
            bool bIsBlockApp = false;
            bool bIsCall = SystemState.PhoneCallCalling;
            bool bIsTalk = SystemState.PhoneCallTalking;
            if ((bBlockCP) && (bIsCall || bIsTalk))
            {
                return bIsBlockApp;
            }
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                if (ds.Tables[0].Rows[i][1].Equals("1"))
                {
                    IntPtr hVal = Bralaro.API.ProcessCE.WindowHandleGet(ds.Tables[0].Rows[i][0].ToString());
                    // A handle greater than zero means the window was found, and the first match
                    // ends the scan.
                    if (hVal.ToInt32() > 0)
                    {
                        bIsBlockApp = true;
                        break;
                    }
                }
            }
            return bIsBlockApp;
        }
        /// <summary>
        /// Returns early in landscape when the lock is off. Otherwise it finds this form by its
        /// "Curtain Call" title, hides it and starts the hook.
        /// </summary>
        private void doNotShowForm()
        {
            if (!bLockPortrait && ((Math.Abs(SystemState.DisplayRotation).Equals(90)) | Math.Abs(SystemState.DisplayRotation).Equals(270)))
            {
                return;
            }
            inputPanel1.Enabled = false;
            IntPtr hFormHandle = FindWindow(null, "Curtain Call");
            ShowWindow(hFormHandle, 0);  //0- hidden; 1-show normal
            installHook();
        }
        /// <summary>
        /// Shows the window found by class name and stops the hook.
        /// </summary>
        private void doNotShowInterface()
        {
            IntPtr hFormHandle = FindWindow("TGCommonInterface", null);
            ShowWindow(hFormHandle, 1);
            uninstallHook();
        }
        private void installHook()
        {
           // While a call is incoming the hook is not started, so the phone keys still reach the
           // system.
           if (SystemState.PhoneIncomingCall)
           {
              return;
           }
           hKeyBoardHooks.Start();
        }
        private void uninstallHook()
        {
           hKeyBoardHooks.Stop();
        }
        /// <summary>
        /// Marks the key as handled to swallow it. End, Talk and Back are always swallowed, and any
        /// key not listed passes through.
        /// </summary>
        public void HookKeysHandler(KeyBoardHook.HookEventArgs args, KeyBoardHook.KeyBoardInfo info)
        {
            int vkCode = info.vkCode;
            switch (vkCode)
            {
                case (int)Form1.KeyCodes.VK_TEND:
                    args.Handled = true;
                    break;
                case (int)Form1.KeyCodes.VK_TVOLUMEUP:
                    // Equivalent to "volume is not allowed, or the call is not being talked"; for
                    // example, with the setting on, the keys pass only while talking.
                    if (!bAllowVolumeInCall || bAllowVolumeInCall && !SystemState.PhoneCallTalking)
                    {
                        args.Handled = true;
                    }
                    break;
                case (int)Form1.KeyCodes.VK_TVOLUMEDOWN:
                    if (!bAllowVolumeInCall || bAllowVolumeInCall && !SystemState.PhoneCallTalking)
                    {
                        args.Handled = true;
                    }
                    break;
                case (int)Form1.KeyCodes.VK_TTALK:
                    args.Handled = true;
                    break;
                case (int)Form1.KeyCodes.VK_TBACK:
                    args.Handled = true;
                    break;
                case (int)Form1.KeyCodes.VK_TPOWER:
                    // Power is swallowed only when bUpdateTime is set and the rotation is exactly
                    // 90 or 270; no Math.Abs is applied here, unlike elsewhere.
                    if (bUpdateTime && (SystemState.DisplayRotation.Equals(270) | SystemState.DisplayRotation.Equals(90)))
                    {
                        args.Handled = true;
                    }
                    break;
            }
        }
      /// <summary>
      /// Reads key/value rows from Tables[0] of the DataSet passed in, which hides the ds field and
      /// leaves it unchanged. Unknown keys are ignored. Convert throws on values that are not
      /// numeric or boolean text, or that are out of range, and any rows after the failing one are
      /// left unapplied.
      /// </summary>
      public void settingsApply(DataSet ds)
        {
            String sValue = "";
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                sValue = ds.Tables[0].Rows[i][1].ToString();
                string sKey = ds.Tables[0].Rows[i][0].ToString();
                switch (sKey)
                {                    
                    case "CurtainCall/PctToUnlock":
                        PctToUnlock = Convert.ToInt16(sValue);   // % of screen
                        break;
                    case "CurtainCall/CPConnState":
                        shCPConState = Convert.ToInt16(sValue);
                        break;
                    case "CurtainCall/LockPortrait":
                        bLockPortrait = Convert.ToBoolean(sValue);
                        break;
                    case "CurtainCall/BlockHKEnd":
                        bBlockHKEnd = Convert.ToBoolean(sValue);
                        break;
                    case "CurtainCall/BlockHKBack":
                        bBlockHKBack = Convert.ToBoolean(sValue);
                        break;
                    case "CurtainCall/AllowVolumeInCall":
                        bAllowVolumeInCall = Convert.ToBoolean(sValue);
                        break;
                    case "CurtainCall/HideTGInterface":
                        bHideTGInterface = Convert.ToBoolean(sValue);
                        break;
                    case "CurtainCall/ShowCallInfo":
                        bShowCallInfo = Convert.ToBoolean(sValue);
                        break;
                    case "CurtainCall/BlockCP":
                        bBlockCP = Convert.ToBoolean(sValue);
                        break;
                    case "CurtainCall/DoNotDisturb":
                        DoNotDisturb = Convert.ToBoolean(sValue);
                        cellNotify.DoNotDisturb = DoNotDisturb;
                        break;
                    // The profile changes here only if a DoNotDisturb row set the flag earlier in
                    // the table, so the row order decides whether it takes effect at load.
                    case "CurtainCall/VibeMode":
                        sVibeMode = sValue;
                        if (DoNotDisturb)
                        {
                            if(sVibeMode.Equals("Vibrate")) {
                                PhoneFunctions.phoneProfile.SetProfileVibrate();
                            }
                            else {
                                PhoneFunctions.phoneProfile.SetProfileMuted();
                            }
                            cellNotify.RefreshControls();
                        }
                        break;
                    default:
                        break;
                }
            }
        }
    }

}
