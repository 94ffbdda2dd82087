/*
 * Settings dialog that edits two DataSets: a table of setting name/value rows read from
 * configCurtain2.xml, and the phone blacklist table handed in by the caller. On load,
 * AssignConfigurationValues("Assign") copies the settings into the controls. Before saving, it
 * runs with "Save" to copy them back, and then the XML is written. The text of btnSavePhone
 * doubles as the edit mode: a grid click sets it to "Save" so the next click updates that row,
 * while "New" appends a row. The hardware-key setting is not in the XML; it is kept as whether a
 * fileAction.txt file exists under \Application Files.
 */
using System;
using System.Windows.Forms;

namespace CurtainCall2
{
    public partial class frmSetup : Form
    {
        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Keeps the caller's DataSet reference rather than a copy, so blacklist edits and
        /// AcceptChanges calls made here change the caller's object; Tables[0] is expected to hold
        /// the number in column 0 and a "True"/"False" string in column 1.
        /// </summary>
        public frmSetup(System.Data.DataSet dsOpenApplications)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            dsPhoneNumbers = dsOpenApplications;
        }
        System.ComponentModel.IContainer components = null;
        System.Windows.Forms.MainMenu mainMenu1;
        System.Windows.Forms.TabControl tabControl1;
        System.Windows.Forms.TabPage tabPage1;
        System.Windows.Forms.TabPage tabPage2;
        System.Windows.Forms.MenuItem mnuSaveBlacklist;
        System.Windows.Forms.MenuItem mnuCancel;
        System.Windows.Forms.TextBox txtPhoneNumber;
        System.Windows.Forms.Button btnSavePhone;
        System.Windows.Forms.Button btnDeletePhone;
        System.Windows.Forms.DataGrid dgPhoneNumbers;
        System.Windows.Forms.Label label1;
        System.Windows.Forms.CheckBox chkBlockSystellus;
        System.Windows.Forms.TextBox txtFilename;
        System.Windows.Forms.Label label2;
        System.Windows.Forms.Label label3;
        System.Windows.Forms.ComboBox cboWakeupKey;
        System.Windows.Forms.CheckBox chkBlockVoiceNotes;
        System.Windows.Forms.CheckBox chkBlockHardwareKeys;
        System.Windows.Forms.CheckBox checkBox1;
        System.Windows.Forms.Panel panel1;
        System.Windows.Forms.Panel panel2;
        System.Windows.Forms.CheckBox chkBlockFlightMode;
        System.Windows.Forms.CheckBox chkMuteSound;
        System.Windows.Forms.DataGridTableStyle DataGridTableStyle1;
        System.Windows.Forms.DataGridTextBoxColumn DataGridTextBoxColumn1;
        System.Windows.Forms.ContextMenu contextMenu1;
        System.Windows.Forms.MenuItem mnuNewPhone;
        System.Windows.Forms.MenuItem mnuDeletePhone;
        System.Windows.Forms.CheckBox chkCallAllowOnce;
        System.Windows.Forms.CheckBox chkPlayCalls;
        System.Windows.Forms.CheckBox chkPlayMessages;
        System.Windows.Forms.CheckBox chkPlayCalendar;
        System.Windows.Forms.RadioButton optAllowOnce;
        System.Windows.Forms.RadioButton optBlockOnce;
        /// <summary>
        /// Replaced in Load by the parsed configCurtain2.xml; column 0 of Tables[0] is a setting
        /// name and column 1 its value as text.
        /// </summary>
        System.Data.DataSet dsLocalData = new System.Data.DataSet();
        /// <summary>
        /// Replaced in the constructor by the caller's DataSet, and replaced again by a reloaded
        /// copy on cancel.
        /// </summary>
        System.Data.DataSet dsPhoneNumbers = new System.Data.DataSet();
        CurtainCallControls.CurtainCallXML curtainCallXML1 = new CurtainCallControls.CurtainCallXML();
        private void frmSetup_Load(object sender, System.EventArgs e)
        {
            // max width on the panels
                        this.panel1.Width = Convert.ToInt16(this.Width * 0.97);
                        // Same 97% rule as panel1; for example, a 240-pixel form gives 232.8,
                        // which Convert.ToInt16 rounds to 233.
                        this.panel2.Width = Convert.ToInt16(this.Width * 0.97);

                        //Load preferences XML into dataset
                        dsLocalData = curtainCallXML1.xmlFileToDataSet("\\application files\\CurtainCall2-Phonefunctions\\configCurtain2.xml");

                        // load the phone blacklist
                        this.dgPhoneNumbers.DataSource = dsPhoneNumbers.Tables[0];
                        // Order matters here: dsLocalData must already be loaded because
                        // AssignConfigurationValues reads its Tables[0], and the grid is bound
                        // before SetControlStyles adds the table style.
                        this.AssignConfigurationValues("Assign");
						SetControlStyles();
        }
        /// <summary>
        /// Builds one table style with two text columns and adds it to the grid; a DataGrid applies
        /// a table style only when its MappingName equals the bound table's TableName, so these
        /// headers and widths show only if the blacklist table is named LookupItems.
        /// </summary>
        private void SetControlStyles()
        {
            DataGridTableStyle aTableStyle = new DataGridTableStyle();
            // Set MappingName property to the name of data member 
            // that this DataGridTableStyle is described for
            aTableStyle.MappingName =
                "LookupItems";

            // Create datagrid TextBox columns
            DataGridTextBoxColumn aTextColumn =
                new DataGridTextBoxColumn();

            // Column names match the two columns that btnSavePhone_Click fills by index; widths
            // are taken from the grid width at this moment, so a 200-pixel grid gives 130 and 70
            // pixels, and they do not follow later resizes.
            aTextColumn.MappingName = "PhoneNumberString";
            aTextColumn.HeaderText = "Caller Id";
            // set the column width to 65% of the DataGrid width
            aTextColumn.Width = Convert.ToInt16(dgPhoneNumbers.Width * 0.65);

            // Add to the TableStyle GridColumnStyles property
            aTableStyle.GridColumnStyles.Add(aTextColumn);

            // Create second column style
            DataGridTextBoxColumn TextColumn2 =
                new DataGridTextBoxColumn();
            TextColumn2.MappingName = "BlockCalls";
            TextColumn2.HeaderText = "Block";
            // set the column width to 35% of the DataGrid width
            TextColumn2.Width = Convert.ToInt16(dgPhoneNumbers.Width * 0.35);
            aTableStyle.GridColumnStyles.Add(TextColumn2);

            dgPhoneNumbers.TableStyles.Add(aTableStyle);
        }
        private void chkMuteRingTone_CheckedChanged(object sender, System.EventArgs e)
        {

        }

        private void chkGradVibrate_CheckedChanged(object sender, System.EventArgs e)
        {

        }

        private void chkVibrateOnVoiceMail_CheckedChanged(object sender, System.EventArgs e)
        {

        }

		/// <summary>
		/// Overwrites the row at rowNumber of the table's DefaultView, so the index must be a grid
		/// row number, not a Rows index. AcceptChanges commits the whole DataSet, including pending
		/// adds and deletes, so a later cancelEdit can no longer roll any of them back. Afterwards
		/// the mode returns to "New" and the inputs are cleared.
		/// </summary>
		private void saveEdit(int rowNumber)
        {
            this.btnSavePhone.Text = "New";
            dsPhoneNumbers.Tables[0].DefaultView[rowNumber][0] = this.txtPhoneNumber.Text;
            dsPhoneNumbers.Tables[0].DefaultView[rowNumber][1] = this.chkCallAllowOnce.Checked.ToString();
            dsPhoneNumbers.AcceptChanges();
            this.txtPhoneNumber.Text = "";
            this.chkCallAllowOnce.Checked = false;
            dgPhoneNumbers.Refresh();
        }
        private void cancelEdit()
        {
            this.btnSavePhone.Text = "New";
            // Undoes every change since the last AcceptChanges: rows added since then vanish, and
            // accepted rows that were deleted or edited return to their accepted values.
            dsPhoneNumbers.RejectChanges();
            this.txtPhoneNumber.Text = "";
            this.chkCallAllowOnce.Checked = false;
        }

        /// <summary>
        /// The button's text selects the action: "Save" (set by dgPhoneNumbers_Click) updates the
        /// grid's current row, "New" appends a row, and any other text does nothing. Nothing
        /// reaches disk here; the file is written in btnSaveBlackList_Click.
        /// </summary>
        private void btnSavePhone_Click(object sender, System.EventArgs e)
        {
            System.Data.DataRow aPhoneRecord;

            if (this.btnSavePhone.Text.Equals("Save"))
            {
                // if the number is already in the grid then just update it
                this.saveEdit(dgPhoneNumbers.CurrentCell.RowNumber);
                // Deleting stays disabled until a grid row is clicked again.
                this.btnDeletePhone.Enabled = false;
                this.txtPhoneNumber.Text = "";
                this.chkCallAllowOnce.Checked = false;
            }
            else
            {
                if (this.btnSavePhone.Text.Equals("New"))
                {
                    // Because of Trim, input made only of whitespace counts as empty, yet the
                    // stored number keeps any surrounding spaces. The "setup" test lowers the case
                    // first, so "SETUP" is refused too. Other input is not compared with existing
                    // rows, so a repeated number gets a second row.
                    if (this.txtPhoneNumber.Text.Trim().Length.Equals(0))
                    {
                        MessageBox.Show("You need to enter a phone number!");
                    }
                    else if (this.txtPhoneNumber.Text.ToLower().Equals("setup"))
                    {
                        MessageBox.Show("You cannot add the setup caller identification!");
                    }
                    else
                    {
                        // Add data to the Grid
                        aPhoneRecord = dsPhoneNumbers.Tables[0].NewRow();
                        aPhoneRecord[0] = txtPhoneNumber.Text;
                        // Stored as "True" or "False", which dgPhoneNumbers_Click later parses
                        // with Convert.ToBoolean. The row is only added, not accepted, so
                        // cancelling removes it again.
                        aPhoneRecord[1] = System.Convert.ToString(this.chkCallAllowOnce.Checked);
                        dsPhoneNumbers.Tables[0].Rows.Add(aPhoneRecord);
                        this.txtPhoneNumber.Text = "";
                        this.chkCallAllowOnce.Checked = false;
                    }
                }

            }

        }
        private void txtPhoneNumber_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {

        }

        private void chkRadioMode_CheckedChanged(object sender, System.EventArgs e)
        {

        }
    	/// <summary>
    	/// Leaves edit mode without touching the data: the row chosen in the grid keeps its values,
    	/// and the next save click appends instead.
    	/// </summary>
    	private void mnuNewPhone_Click(object sender, System.EventArgs e)
        {
            this.btnSavePhone.Text = "New";
            this.btnDeletePhone.Enabled = false;
            this.txtPhoneNumber.Text = "";
            this.chkCallAllowOnce.Checked = false;
            this.Refresh();
        }

        private void chkCallAllowOnce_CheckStateChanged(object sender, System.EventArgs e)
        {

        }

        private void dgPhoneNumbers_Click(object sender, System.EventArgs e)
        {
            // The grid's current row number indexes the table's default view, which the grid
            // lists, so rows marked deleted are skipped as they are in the grid. Column 1 must hold
            // "True" or "False", or Convert.ToBoolean throws FormatException.
            this.txtPhoneNumber.Text = dsPhoneNumbers.Tables[0].DefaultView[dgPhoneNumbers.CurrentCell.RowNumber][0].ToString();
            this.chkCallAllowOnce.Checked = System.Convert.ToBoolean(dsPhoneNumbers.Tables[0].DefaultView[dgPhoneNumbers.CurrentCell.RowNumber][1].ToString());
            // Switching to "Save" makes the next btnSavePhone click update this row instead of
            // adding one.
            this.btnDeletePhone.Text = "Delete";
            this.btnDeletePhone.Enabled = true;
            this.btnSavePhone.Text = "Save";



        }
        /// <summary>
        /// Button2, Cancel, is the default, so only an explicit OK deletes. Delete on the view row
        /// marks an accepted row as deleted and drops a row added since the last AcceptChanges. The
        /// file changes only when the blacklist tab is saved.
        /// </summary>
        void mnuDeletePhone_Click(object sender, System.EventArgs e)
        {
            bool deleteRow;
            //make sure they really want to delete the phone number

            deleteRow = MessageBox.Show("Are you sure you want to delete this phone number?", "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.OK;

            if (deleteRow)
            {
                dsPhoneNumbers.Tables[0].DefaultView[dgPhoneNumbers.CurrentCell.RowNumber].Delete();
            }
        }
		/// <summary>
		/// wayToWork picks the direction: "Assign" copies each matching row's value into its
		/// control, while "Save" copies the controls back into column 1. Any other string runs the
		/// row loop in the Save direction and the hardware-key part in the Assign direction. Rows
		/// are matched by the name in column 0; unknown names are skipped, and a setting with no
		/// row leaves its control unchanged.
		/// </summary>
		private void AssignConfigurationValues(string wayToWork)
        {
            string codeBase = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase;
            string[] array = new Uri(codeBase).LocalPath.Split('\\', '/');
            // The folder name is the path segment that holds the assembly, minus its last five
            // characters. For example, a code base ending \Program Files\MyAppABCDE\app.exe yields
            // \Application Files\MyApp\fileAction.txt. A segment shorter than five characters
            // throws ArgumentOutOfRangeException.
            string filename = @"\Application Files\" + array[array.Length - 2].Substring(0, array[array.Length - 2].Length - 5) + @"\fileAction.txt";
            string value = "";
            int j;
            for (j = 0; j < dsLocalData.Tables[0].Rows.Count; j++)
            {
                value = dsLocalData.Tables[0].Rows[j][1].ToString();
                string name = dsLocalData.Tables[0].Rows[j][0].ToString();
                if (name != null)
                {
                    switch (name)
                    {
                        case "Call Identification":
                            if (wayToWork.Equals("Assign"))
                            {
                                this.txtFilename.Text = value;
                            }
                            else
                            {
                                dsLocalData.Tables[0].Rows[j][1] = this.txtFilename.Text;
                            }
                            break;
                        case "Action":
                            if (wayToWork.Equals("Assign"))
                            {
                                // The stored value is an item index: non-numeric text throws
                                // FormatException, and a number outside the combo box's items
                                // throws ArgumentOutOfRangeException.
                                this.cboWakeupKey.SelectedIndex = Convert.ToInt16(value);
                            }
                            else
                            {
                                dsLocalData.Tables[0].Rows[j][1] = this.cboWakeupKey.SelectedIndex.ToString();
                            }
                            break;
                        case "System":
                            if (wayToWork.Equals("Assign"))
                            {
                                // Convert.ToBoolean accepts only "True" or "False", in any case
                                // and with surrounding whitespace; any other text throws
                                // FormatException, which ends the loop and leaves the later rows
                                // unassigned.
                                this.chkBlockFlightMode.Checked = Convert.ToBoolean(value);
                            }
                            else
                            {
                                dsLocalData.Tables[0].Rows[j][1] = this.chkBlockFlightMode.Checked.ToString();
                            }
                            break;
						case "Mute Sound":
                            if (wayToWork.Equals("Assign"))
                            {
                                this.chkMuteSound.Checked = Convert.ToBoolean(value);
                            }
                            else
                            {
                                dsLocalData.Tables[0].Rows[j][1] = this.chkMuteSound.Checked.ToString();
                            }
                            break;
						case "Voice Notes":
                            if (wayToWork.Equals("Assign"))
                            {
                                this.chkBlockVoiceNotes.Checked = Convert.ToBoolean(value);
                            }
                            else
                            {
                                dsLocalData.Tables[0].Rows[j][1] = this.chkBlockVoiceNotes.Checked.ToString();
                            }
                            break;
						case "System Soft Keys":
                            if (wayToWork.Equals("Assign"))
                            {
                                this.chkBlockSystellus.Checked = Convert.ToBoolean(value);
                            }
                            else
                            {
                                dsLocalData.Tables[0].Rows[j][1] = this.chkBlockSystellus.Checked.ToString();
                            }
                            break;
						case "Play Calls":
                            if (wayToWork.Equals("Assign"))
                            {
                                this.chkPlayCalls.Checked = Convert.ToBoolean(value);
                            }
                            else
                            {
                                dsLocalData.Tables[0].Rows[j][1] = this.chkPlayCalls.Checked.ToString();
                            }
                            break;
						case "Play Messages":
                            if (wayToWork.Equals("Assign"))
                            {
                                this.chkPlayMessages.Checked = Convert.ToBoolean(value);
                            }
                            else
                            {
                                dsLocalData.Tables[0].Rows[j][1] = this.chkPlayMessages.Checked.ToString();
                            }
                            break;
						case "Play Calendar Reminders":
                            if (wayToWork.Equals("Assign"))
                            {
                                this.chkPlayCalendar.Checked = Convert.ToBoolean(value);
                            }
                            else
                            {
                                dsLocalData.Tables[0].Rows[j][1] = this.chkPlayCalendar.Checked.ToString();
                            }
                            break;
                        case "Blacklist Action":
                            if (wayToWork.Equals("Assign"))
                            {
                                // Each radio is set by an exact match, so a value other than these
                                // two leaves both unchecked; on save, anything but Allow Once
                                // being checked is written as Block Once.
                                this.optAllowOnce.Checked = value.Equals("Allow Once");
                                this.optBlockOnce.Checked = value.Equals("Block Once");
                            }
                            else if (this.optAllowOnce.Checked)
                            {
                                dsLocalData.Tables[0].Rows[j][1] = "Allow Once";
                            }
                            else
                            {
                                dsLocalData.Tables[0].Rows[j][1] = "Block Once";
                            }
                            break;
                    }
                }
            }

            if (wayToWork.Equals("Save"))
            {
                // This only marks the new values as current in memory; btnSaveBlackList_Click
                // writes the XML afterwards.
                dsLocalData.AcceptChanges();
                // The file's presence is the setting: unchecking deletes an existing file,
                // checking creates a missing one, and a state that already matches is left as it
                // is.
                if (!this.chkBlockHardwareKeys.Checked & System.IO.File.Exists(filename))
                {
                    System.IO.File.Delete(filename);
                }
                if (this.chkBlockHardwareKeys.Checked & !System.IO.File.Exists(filename))
                {
                    // The text written into the file is the assembly's code base.
                    this.WriteText(codeBase, filename, "Hardware Key Management with CurtainCall2");
                }
            }
            else
            {
                // In the Assign direction, the checkbox simply mirrors whether the file exists.
                if (System.IO.File.Exists(filename))
                {
                    this.chkBlockHardwareKeys.Checked = true;
                }
                else
                {
                    this.chkBlockHardwareKeys.Checked = false;
                }
            }
        }
  
		private void optAllowOnce_CheckedChanged(object sender, System.EventArgs e)
        {

        }

		private void chkVoiceNotes_CheckedChanged(object sender, System.EventArgs e)
        {

        }
        /// <summary>
        /// Only the active tab is saved: tab 0 writes the settings and any other tab writes the
        /// blacklist, so edits on the other tab are not written to disk. Setting DialogResult to OK
        /// lets the caller tell a save from a cancel.
        /// </summary>
        void btnSaveBlackList_Click(object sender, System.EventArgs e)
        {
            int selectedIndex = tabControl1.SelectedIndex;

            // if they are in the first tab then we are saving the setup datatable
            // if the second tab they are saving the blacklist
			if (selectedIndex.Equals(0))
            {
                // Controls are copied into dsLocalData first; otherwise the file would get the
                // values loaded at startup.
                AssignConfigurationValues("Save");
                curtainCallXML1.datasetToXmlFile(dsLocalData,
                    "\\application files\\CurtainCall2-Phonefunctions\\configCurtain2.xml");
            }
            else
            {
                // Commits pending adds, edits and deletes, so deleted rows leave the table before
                // it is written.
                dsPhoneNumbers.AcceptChanges();
                curtainCallXML1.datasetToXmlFile(dsPhoneNumbers,
                    "\\application files\\CurtainCall2-Phonefunctions\\lookupphonenumbers.xml");
            }
            DialogResult = DialogResult.OK;
            this.Close();
        }
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // cancelEdit rolls back the uncommitted changes of the DataSet the caller passed in,
            // then the field is replaced with a fresh copy read from disk.
            cancelEdit();
            dsPhoneNumbers = curtainCallXML1.xmlFileToDataSet("\\application files\\CurtainCall2-Phonefunctions\\lookupphonenumbers.xml");
            // The field now holds a new object, while the caller's DataSet keeps its rolled-back
            // state, not this reloaded one.
            DialogResult = DialogResult.Cancel;
            this.Close();
        }
        private bool WriteText(string textToWrite, string pathAndFile, string message)
        {
            string line;
            int length;
            System.IO.FileStream stream;
            System.IO.StreamWriter writer;
            bool hasSpace;
            try
            {
                textToWrite = textToWrite.Trim();
                hasSpace = textToWrite.IndexOf(' ') > -1;
                line = textToWrite;
                length = textToWrite.Length + message.Length + 1;
                if (hasSpace)
                {
                    line = "0!." + line + "0!.";
                }
                if ((message != null) && (message.Length > 0))
                {
                    line = line + "0!." + message;
                }
                // FileMode.Create truncates an existing file, and FileShare.ReadWrite lets other
                // handles read or write the file while it is open.
                stream = new System.IO.FileStream(pathAndFile, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
                writer = new System.IO.StreamWriter(stream);
                writer.WriteLine(length.ToString() + "0!." + line);
                writer.Close();
                stream.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }

        private void chkBlockHardwareKeys_CheckedChanged(object sender, System.EventArgs e)
        {
        }
    }
}
