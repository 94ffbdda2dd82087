namespace CurtainCall2
{
    public partial class frmSetup
    {
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuSaveBlacklist = new System.Windows.Forms.MenuItem();
            this.mnuCancel = new System.Windows.Forms.MenuItem();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.txtFilename = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cboWakeupKey = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.chkBlockFlightMode = new System.Windows.Forms.CheckBox();
            this.chkMuteSound = new System.Windows.Forms.CheckBox();
            this.chkBlockVoiceNotes = new System.Windows.Forms.CheckBox();
            this.chkBlockSystellus = new System.Windows.Forms.CheckBox();
            this.chkBlockHardwareKeys = new System.Windows.Forms.CheckBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.optAllowOnce = new System.Windows.Forms.RadioButton();
            this.optBlockOnce = new System.Windows.Forms.RadioButton();
            this.chkPlayCalls = new System.Windows.Forms.CheckBox();
            this.chkPlayMessages = new System.Windows.Forms.CheckBox();
            this.chkPlayCalendar = new System.Windows.Forms.CheckBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.txtPhoneNumber = new System.Windows.Forms.TextBox();
            this.chkCallAllowOnce = new System.Windows.Forms.CheckBox();
            this.btnSavePhone = new System.Windows.Forms.Button();
            this.btnDeletePhone = new System.Windows.Forms.Button();
            this.dgPhoneNumbers = new System.Windows.Forms.DataGrid();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.mnuNewPhone = new System.Windows.Forms.MenuItem();
            this.mnuDeletePhone = new System.Windows.Forms.MenuItem();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mnuSaveBlacklist);
            this.mainMenu1.MenuItems.Add(this.mnuCancel);
            // 
            // mnuSaveBlacklist
            // 
            this.mnuSaveBlacklist.Text = "Save";
            this.mnuSaveBlacklist.Click += new System.EventHandler(this.btnSaveBlackList_Click);
            // 
            // mnuCancel
            // 
            this.mnuCancel.Text = "Cancel";
            this.mnuCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.txtFilename);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.cboWakeupKey);
            this.tabPage1.Controls.Add(this.panel1);
            this.tabPage1.Controls.Add(this.panel2);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Text = "Settings";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 18);
            this.label1.Text = "Call identification:";
            // 
            // txtFilename
            // 
            this.txtFilename.Location = new System.Drawing.Point(106, 4);
            this.txtFilename.Name = "txtFilename";
            this.txtFilename.Size = new System.Drawing.Size(124, 21);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 18);
            this.label2.Text = "Wake-up key:";
            // 
            // cboWakeupKey
            // 
            this.cboWakeupKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboWakeupKey.Items.Add("Power");
            this.cboWakeupKey.Items.Add("Talk");
            this.cboWakeupKey.Items.Add("End");
            this.cboWakeupKey.Items.Add("Volume");
            this.cboWakeupKey.Location = new System.Drawing.Point(106, 30);
            this.cboWakeupKey.Name = "cboWakeupKey";
            this.cboWakeupKey.Size = new System.Drawing.Size(124, 22);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.chkBlockFlightMode);
            this.panel1.Controls.Add(this.chkMuteSound);
            this.panel1.Controls.Add(this.chkBlockVoiceNotes);
            this.panel1.Controls.Add(this.chkBlockSystellus);
            this.panel1.Controls.Add(this.chkBlockHardwareKeys);
            this.panel1.Location = new System.Drawing.Point(4, 58);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(226, 100);
            // 
            // chkBlockFlightMode
            // 
            this.chkBlockFlightMode.Location = new System.Drawing.Point(2, 0);
            this.chkBlockFlightMode.Name = "chkBlockFlightMode";
            this.chkBlockFlightMode.Size = new System.Drawing.Size(220, 20);
            this.chkBlockFlightMode.Text = "Block flight mode";
            // 
            // chkMuteSound
            // 
            this.chkMuteSound.Location = new System.Drawing.Point(2, 20);
            this.chkMuteSound.Name = "chkMuteSound";
            this.chkMuteSound.Size = new System.Drawing.Size(220, 20);
            this.chkMuteSound.Text = "Mute sound";
            // 
            // chkBlockVoiceNotes
            // 
            this.chkBlockVoiceNotes.Location = new System.Drawing.Point(2, 40);
            this.chkBlockVoiceNotes.Name = "chkBlockVoiceNotes";
            this.chkBlockVoiceNotes.Size = new System.Drawing.Size(220, 20);
            this.chkBlockVoiceNotes.Text = "Block voice notes";
            // 
            // chkBlockSystellus
            // 
            this.chkBlockSystellus.Location = new System.Drawing.Point(2, 60);
            this.chkBlockSystellus.Name = "chkBlockSystellus";
            this.chkBlockSystellus.Size = new System.Drawing.Size(220, 20);
            this.chkBlockSystellus.Text = "Block system soft keys";
            // 
            // chkBlockHardwareKeys
            // 
            this.chkBlockHardwareKeys.Location = new System.Drawing.Point(2, 80);
            this.chkBlockHardwareKeys.Name = "chkBlockHardwareKeys";
            this.chkBlockHardwareKeys.Size = new System.Drawing.Size(220, 20);
            this.chkBlockHardwareKeys.Text = "Block hardware keys";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.optAllowOnce);
            this.panel2.Controls.Add(this.optBlockOnce);
            this.panel2.Controls.Add(this.chkPlayCalls);
            this.panel2.Controls.Add(this.chkPlayMessages);
            this.panel2.Controls.Add(this.chkPlayCalendar);
            this.panel2.Location = new System.Drawing.Point(4, 162);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(226, 100);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(220, 18);
            this.label3.Text = "Blacklisted callers:";
            // 
            // optAllowOnce
            // 
            this.optAllowOnce.Location = new System.Drawing.Point(2, 18);
            this.optAllowOnce.Name = "optAllowOnce";
            this.optAllowOnce.Size = new System.Drawing.Size(105, 20);
            this.optAllowOnce.Text = "Allow once";
            // 
            // optBlockOnce
            // 
            this.optBlockOnce.Location = new System.Drawing.Point(110, 18);
            this.optBlockOnce.Name = "optBlockOnce";
            this.optBlockOnce.Size = new System.Drawing.Size(105, 20);
            this.optBlockOnce.Text = "Block once";
            // 
            // chkPlayCalls
            // 
            this.chkPlayCalls.Location = new System.Drawing.Point(2, 40);
            this.chkPlayCalls.Name = "chkPlayCalls";
            this.chkPlayCalls.Size = new System.Drawing.Size(220, 20);
            this.chkPlayCalls.Text = "Play calls";
            // 
            // chkPlayMessages
            // 
            this.chkPlayMessages.Location = new System.Drawing.Point(2, 60);
            this.chkPlayMessages.Name = "chkPlayMessages";
            this.chkPlayMessages.Size = new System.Drawing.Size(220, 20);
            this.chkPlayMessages.Text = "Play messages";
            // 
            // chkPlayCalendar
            // 
            this.chkPlayCalendar.Location = new System.Drawing.Point(2, 80);
            this.chkPlayCalendar.Name = "chkPlayCalendar";
            this.chkPlayCalendar.Size = new System.Drawing.Size(220, 20);
            this.chkPlayCalendar.Text = "Play calendar reminders";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.txtPhoneNumber);
            this.tabPage2.Controls.Add(this.chkCallAllowOnce);
            this.tabPage2.Controls.Add(this.btnSavePhone);
            this.tabPage2.Controls.Add(this.btnDeletePhone);
            this.tabPage2.Controls.Add(this.dgPhoneNumbers);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Text = "Blacklist";
            // 
            // txtPhoneNumber
            // 
            this.txtPhoneNumber.Location = new System.Drawing.Point(4, 4);
            this.txtPhoneNumber.Name = "txtPhoneNumber";
            this.txtPhoneNumber.Size = new System.Drawing.Size(150, 21);
            // 
            // chkCallAllowOnce
            // 
            this.chkCallAllowOnce.Location = new System.Drawing.Point(160, 4);
            this.chkCallAllowOnce.Name = "chkCallAllowOnce";
            this.chkCallAllowOnce.Size = new System.Drawing.Size(70, 20);
            this.chkCallAllowOnce.Text = "Block";
            // 
            // btnSavePhone
            // 
            this.btnSavePhone.Location = new System.Drawing.Point(4, 30);
            this.btnSavePhone.Name = "btnSavePhone";
            this.btnSavePhone.Size = new System.Drawing.Size(72, 22);
            this.btnSavePhone.Text = "New";
            this.btnSavePhone.Click += new System.EventHandler(this.btnSavePhone_Click);
            // 
            // btnDeletePhone
            // 
            this.btnDeletePhone.Enabled = false;
            this.btnDeletePhone.Location = new System.Drawing.Point(82, 30);
            this.btnDeletePhone.Name = "btnDeletePhone";
            this.btnDeletePhone.Size = new System.Drawing.Size(72, 22);
            this.btnDeletePhone.Text = "Delete";
            this.btnDeletePhone.Click += new System.EventHandler(this.mnuDeletePhone_Click);
            // 
            // dgPhoneNumbers
            // 
            this.dgPhoneNumbers.ContextMenu = this.contextMenu1;
            this.dgPhoneNumbers.Location = new System.Drawing.Point(4, 58);
            this.dgPhoneNumbers.Name = "dgPhoneNumbers";
            this.dgPhoneNumbers.Size = new System.Drawing.Size(226, 200);
            this.dgPhoneNumbers.Click += new System.EventHandler(this.dgPhoneNumbers_Click);
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.Add(this.mnuNewPhone);
            this.contextMenu1.MenuItems.Add(this.mnuDeletePhone);
            // 
            // mnuNewPhone
            // 
            this.mnuNewPhone.Text = "New";
            this.mnuNewPhone.Click += new System.EventHandler(this.mnuNewPhone_Click);
            // 
            // mnuDeletePhone
            // 
            this.mnuDeletePhone.Text = "Delete";
            this.mnuDeletePhone.Click += new System.EventHandler(this.mnuDeletePhone_Click);
            // 
            // frmSetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.tabControl1);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "frmSetup";
            this.Text = "Curtain Call Setup";
            this.Load += new System.EventHandler(this.frmSetup_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
