/*
 * Drives the lock screen's dialogs as a user would: a double-click on the close mark opens a
 * dialog, and the steps passed with it act on each form it opens in turn. Results are checked
 * through printed output, control state, the program's XML data files and a marker file at the
 * filesystem root. Tests that save run inside KeepingTheDataFiles, so the config and blacklist
 * files return to their earlier text, which the other tests expect.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Microsoft.WindowsMobile.Status;
using Xunit;
using static CurtainCall2.Tests.Phone;

namespace CurtainCall2.Tests
{
    public class DialogTests
    {
        static readonly string ConfigFile = Path.Combine(Folder, "application files/CurtainCall2-Phonefunctions/configCurtain2.xml");
        static readonly string BlacklistFile = Path.Combine(Folder, "application files/CurtainCall2-Phonefunctions/lookupphonenumbers.xml");
        /// <summary>
        /// Unlike the two data files, this path starts at the filesystem root rather than under
        /// Folder, and KeepingTheDataFiles does not restore it.
        /// </summary>
        const string Marker = "/Application Files/fileAction.txt";

        static void DoubleClickTheCloseMark(Form1 form, params Action<Form>[] steps)
        {
            // The handler is private, so it is invoked by name with a null sender. Each step is
            // given one form, in the order the double-click opens them.
            Answering(() => Call(form, "picX_DoubleClick", null, EventArgs.Empty), steps);
        }

        /// <summary>Runs the test and puts the program's data files back as they were.</summary>
        static void KeepingTheDataFiles(Action test)
        {
            // Both files are read before the test runs, so a failing assertion still leaves them
            // restored by the finally block. They must exist, or the read throws before the test
            // starts.
            string config = File.ReadAllText(ConfigFile);
            string blacklist = File.ReadAllText(BlacklistFile);
            try
            {
                test();
            }
            finally
            {
                File.WriteAllText(ConfigFile, config);
                File.WriteAllText(BlacklistFile, blacklist);
            }
        }

        [Fact]
        public void DoNotDisturbSetsTheProfileByVibeModeDropsRingingCallsAndTurnsOffToNormal()
        {
            // The lock screen starts with two missed calls, so that hiding the missed-calls label
            // under do not disturb can be seen.
            using (LockScreen lockScreen = new LockScreen("PhoneMissedCalls=2"))
            {
                Form1 form = lockScreen.Form;
                // Turning do not disturb on takes two forms: btnTop in the close dialog, then an
                // answer to the form that follows. The output shows the sound type set to None.
                string on = Printed(() => DoubleClickTheCloseMark(form, Press("btnTop"), Answer));
                Assert.Contains("sound type None", on);
                Assert.True(form.DoNotDisturb);
                Assert.False(Get<Label>(lockScreen.Part<object>("cellNotify"), "lblMissedCalls").Visible);
                // A ringing call under do not disturb is dropped: the printed key press is the
                // same one PhoneCall.Drop prints at 585.
                Assert.Contains("key 0x73 down reached the phone",
                    Printed(() => form.IncomingCall_ChangeOccurred(null, new ChangeEventArgs("Ringing"))));
                // Turning it off needs only btnTop, with no second form. It sets the sound type
                // back to On and shows the alerts again.
                string off = Printed(() => DoubleClickTheCloseMark(form, Press("btnTop")));
                Assert.Contains("sound type On", off);
                Assert.False(form.DoNotDisturb);
                Assert.True(Get<Label>(lockScreen.Part<object>("cellNotify"), "lblMissedCalls").Visible);
            }
        }

        [Fact]
        public void CloseDialogShowsTheVersionAndCancelDoesNothing()
        {
            using (LockScreen lockScreen = new LockScreen())
            {
                string version = null;
                DoubleClickTheCloseMark(lockScreen.Form, dialog =>
                {
                    // The version label is read before Cancel, while the dialog is still open.
                    version = Get<Label>(dialog, "lblVersion").Text;
                    Press("btnCancel")(dialog);
                });
                Assert.Equal("Version: " + AppStorage.Display.AppVersion, version);
                // Cancel leaves the form shown, do not disturb off and no setup form created.
                Assert.True(lockScreen.Form.Visible);
                Assert.False(lockScreen.Form.DoNotDisturb);
                Assert.Null(lockScreen.Part<frmSetup>("frmSet"));
            }
        }

        [Fact]
        public void ExitShowsTheOtherInterfaceStopsTheHookAndPowerNotificationsAndQuits()
        {
            // Application.Run blocks and needs a thread with its own message loop. SystemState's
            // per-thread poll list and timer also start fresh on that thread.
            OnOwnThread(() =>
            {
                using (LockScreen lockScreen = new LockScreen())
                {
                    string printed = Printed(() =>
                    {
                        // BeginInvoke queues the double-click so that it runs only once Run has
                        // started the loop. Pressing btnClose then lets Run return.
                        lockScreen.Form.BeginInvoke(new Action(() => DoubleClickTheCloseMark(lockScreen.Form, Press("btnClose"))));
                        Application.Run(lockScreen.Form);
                    });
                    // 1 is the ShowWindow command for a normal show, so the other interface is
                    // brought back.
                    Assert.Contains("ShowWindow(TGCommonInterface, 1)", printed);
                    // With the hook stopped, the key that PhoneCall.Drop sends reaches the phone.
                    Assert.Contains("key 0x73 down reached the phone", Printed(PhoneFunctions.PhoneCall.Drop));
                    // running is a private field of the lock screen's power notifications, read by
                    // name.
                    Assert.False(Get<bool>(lockScreen.Part<PowerNotifications>("pwrN"), "running"));
                }
            });
        }

        [Fact]
        public void SetupCancelLeavesTheFilesAndReloadsTheList()
        {
            KeepingTheDataFiles(() =>
            {
                // This copy is compared once the dialog closes; KeepingTheDataFiles holds its own
                // copy for restoring.
                string config = File.ReadAllText(ConfigFile);
                string blacklist = File.ReadAllText(BlacklistFile);
                using (LockScreen lockScreen = new LockScreen())
                {
                    // The data set the lock screen held before setup opened, kept to check that
                    // Cancel left it without the new row too.
                    DataSet passed = lockScreen.Part<DataSet>("ds");
                    DoubleClickTheCloseMark(lockScreen.Form, Press("btnRestart"), setup =>
                    {
                        // Tab 1 holds the blacklist. A number is added and Cancel is pressed
                        // without saving.
                        Get<TabControl>(setup, "tabControl1").SelectedIndex = 1;
                        Get<TextBox>(setup, "txtPhoneNumber").Text = "5551234";
                        Get<Button>(setup, "btnSavePhone").PerformClick();
                        Get<MenuItem>(setup, "mnuCancel").PerformClick();
                    });
                    // Both the reloaded set and the one held before show no rows, which assumes
                    // the blacklist file starts empty.
                    Assert.Equal(0, lockScreen.Part<DataSet>("ds").Tables[0].Rows.Count);
                    Assert.Equal(0, passed.Tables[0].Rows.Count);
                }
                // Neither file changed, so the number added in the dialog was never written.
                Assert.Equal(config, File.ReadAllText(ConfigFile));
                Assert.Equal(blacklist, File.ReadAllText(BlacklistFile));
            });
        }

        [Fact]
        public void SetupBlacklistAddsEditsAndDeletesRefusesEmptyAndSetupAndSaves()
        {
            KeepingTheDataFiles(() =>
            {
                DataSet list = new CurtainCallControls.CurtainCallXML().xmlFileToDataSet(@"Data\CurtainCall");
                using (frmSetup setup = new frmSetup(list))
                {
                    setup.Show();
                    Get<TabControl>(setup, "tabControl1").SelectedIndex = 1;
                    TextBox number = Get<TextBox>(setup, "txtPhoneNumber");
                    Button save = Get<Button>(setup, "btnSavePhone");
                    DataGrid grid = Get<DataGrid>(setup, "dgPhoneNumbers");
                    DataTable table = list.Tables[0];
                    // The table starts empty. A blank number and the word SetUp are each refused
                    // with a form, which Answer closes, and neither adds a row.
                    foreach (string refused in new[] { " ", "SetUp" })
                    {
                        number.Text = refused;
                        Answering(save.PerformClick, Answer);
                        Assert.Equal(0, table.Rows.Count);
                    }
                    number.Text = "5551234";
                    save.PerformClick();
                    number.Text = "5550000";
                    save.PerformClick();
                    number.Text = "5551111";
                    save.PerformClick();
                    // Rows keep the order they were saved in: 5551234, 5550000, 5551111.
                    Assert.Equal("5550000", table.Rows[1][0]);
                    // Clicking row 0 loads it for editing and turns the add button into Save, so
                    // the next save replaces that row instead of adding one.
                    grid.CurrentCell = new DataGridCell(0, 0);
                    Call(setup, "dgPhoneNumbers_Click", grid, EventArgs.Empty);
                    Assert.Equal("Save", save.Text);
                    number.Text = "5559999";
                    Get<CheckBox>(setup, "chkCallAllowOnce").Checked = true;
                    save.PerformClick();
                    Assert.Equal("5559999", table.Rows[0][0]);
                    // The allow-once flag is stored as the text True.
                    Assert.Equal("True", table.Rows[0][1]);
                    // Deleting at row 1 twice removes both lower numbers, since 5551111 moves up
                    // to row 1 once 5550000 is gone. Each delete asks for confirmation, which
                    // Answer gives.
                    foreach (string below in new[] { "5550000", "5551111" })
                    {
                        grid.CurrentCell = new DataGridCell(1, 0);
                        Call(setup, "dgPhoneNumbers_Click", grid, EventArgs.Empty);
                        Assert.Equal(below, number.Text);
                        Answering(Get<Button>(setup, "btnDeletePhone").PerformClick, Answer);
                    }
                    // This menu item writes lookupphonenumbers.xml, which is read back below with
                    // only the edited row left.
                    Get<MenuItem>(setup, "mnuSaveBlacklist").PerformClick();
                }
                DataSet saved = new CurtainCallControls.CurtainCallXML().xmlFileToDataSet(
                    @"application files\CurtainCall2-Phonefunctions\lookupphonenumbers.xml");
                Assert.Equal(1, saved.Tables[0].Rows.Count);
                Assert.Equal("5559999", saved.Tables[0].Rows[0]["PhoneNumberString"]);
            });
        }

        [Fact]
        public void SetupSettingsShowTheConfigurationAndSaveItWithTheHardwareKeyMarker()
        {
            KeepingTheDataFiles(() =>
            {
                // The marker's folder is created and the marker removed, so its presence after
                // saving shows that this save wrote it.
                Directory.CreateDirectory("/Application Files");
                File.Delete(Marker);
                DataSet list = new CurtainCallControls.CurtainCallXML().xmlFileToDataSet(@"Data\CurtainCall");
                using (frmSetup setup = new frmSetup(list))
                {
                    setup.Show();
                    // These checks rely on the config file's stored values: callerid.txt, block
                    // once, calls played and hardware keys not blocked.
                    Assert.Equal("callerid.txt", Get<TextBox>(setup, "txtFilename").Text);
                    Assert.True(Get<RadioButton>(setup, "optBlockOnce").Checked);
                    Assert.True(Get<CheckBox>(setup, "chkPlayCalls").Checked);
                    Assert.False(Get<CheckBox>(setup, "chkBlockHardwareKeys").Checked);
                    Get<TextBox>(setup, "txtFilename").Text = "other.txt";
                    // Wake-up key index 2 is saved as the value 2.
                    Get<ComboBox>(setup, "cboWakeupKey").SelectedIndex = 2;
                    Get<RadioButton>(setup, "optAllowOnce").Checked = true;
                    Get<CheckBox>(setup, "chkBlockHardwareKeys").Checked = true;
                    Get<MenuItem>(setup, "mnuSaveBlacklist").PerformClick();
                }
                string saved = File.ReadAllText(ConfigFile);
                Assert.Contains("<Value>other.txt</Value>", saved);
                Assert.Contains("<Value>2</Value>", saved);
                Assert.Contains("<Value>Allow Once</Value>", saved);
                Assert.True(File.Exists(Marker));
                // A second setup form reads the saved state back, with the hardware-key box
                // checked again. Unchecking it and saving deletes the marker, so the marker
                // follows the box both ways.
                using (frmSetup again = new frmSetup(list))
                {
                    again.Show();
                    Assert.True(Get<CheckBox>(again, "chkBlockHardwareKeys").Checked);
                    Get<CheckBox>(again, "chkBlockHardwareKeys").Checked = false;
                    Get<MenuItem>(again, "mnuSaveBlacklist").PerformClick();
                }
                Assert.False(File.Exists(Marker));
            });
        }
    }
}
