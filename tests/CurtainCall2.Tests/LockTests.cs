/*
 * Tests the lock screen by building a LockScreen or a bare Form1 and driving it through the Phone
 * helpers. Device sets device properties, Call, Set and Get reach members by name, Mouse and Move
 * build pointer input, and Printed captures what the code logs. Assertions check visibility, label
 * text and whether each hardware key was swallowed or reached the phone. Most tests call
 * unlockScreen first so that a later event can be seen to relock, or start locked so that an event
 * can be seen to unlock. Device state is always set before the handler that reads it runs.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.WindowsMobile.Status;
using Xunit;
using static CurtainCall2.Tests.Phone;

namespace CurtainCall2.Tests
{
    public class LockTests
    {
        /// <summary>
        /// Settings file that the first test overwrites and then restores, so the other tests still
        /// see the shipped values.
        /// </summary>
        static readonly string SettingsFile = Path.Combine(Folder, "NetMDF_Folder/NetMDF/Data/User Settings_fromCC2.xml");

        [Fact]
        public void StartAppliesTheSettingsFileAndShowsClockStatusAlertsAndCalendar()
        {
            // The shipped text is kept so the finally block can write it back even when an
            // assertion fails; otherwise the 30, True and Vibrate values would stay in the file
            // for every later LockScreen.
            string shipped = File.ReadAllText(SettingsFile);
            // DoNotDisturb is written before VibeMode on purpose: the VibeMode test shows that the
            // vibrate profile is applied only once DoNotDisturb is already true.
            Table("CurtainCall/PctToUnlock", "30", "CurtainCall/DoNotDisturb", "True", "CurtainCall/VibeMode", "Vibrate").WriteXml(SettingsFile);
            try
            {
                // The LockScreen is declared outside the lambda and assigned inside it.
                // Construction then runs under Printed, which catches the sound-type message
                // logged while settings apply, and the using block below can still dispose it.
                LockScreen lockScreen = null;
                string printed = Printed(() => lockScreen = new LockScreen());
                using (lockScreen)
                {
                    Form1 form = lockScreen.Form;
                    Assert.Equal(30, form.PctToUnlock);
                    Assert.True(form.DoNotDisturb);
                    Assert.Contains("sound type Vibrate", printed);
                    Assert.Equal("LookupItems", lockScreen.Part<DataSet>("ds").Tables[0].TableName);
                    // The clock shows two-digit hours and minutes, so only the format is checked,
                    // never the actual time.
                    Assert.Matches(@"^\d\d:\d\d$", lockScreen.Part<Label>("lblTime").Text);
                    Assert.Equal(DateTime.Now.ToLongDateString(), lockScreen.Part<Label>("lblDate").Text);
                    Assert.Equal("Home", Get<Label>(lockScreen.Part<object>("statusBar1"), "lblphonename").Text);
                    Assert.Equal("Dentist", Get<Label>(lockScreen.Part<object>("calTask"), "lblAppointment").Text);
                    // While locked, 0x73 (the key that rejects a call in the sideways-swipe test)
                    // is swallowed by the hook instead of dropping a call.
                    Assert.Contains("key 0x73 down swallowed", Printed(PhoneFunctions.PhoneCall.Drop));
                    Device("PhoneIncomingCall=On", "PhoneIncomingCallerNumber=555-0100");
                    // Until keeps checking because the caller label should appear in response to
                    // the device change, not to a direct call.
                    Assert.True(Until(() => lockScreen.Part<Label>("lblCallerInfo").Visible));
                }
            }
            finally
            {
                File.WriteAllText(SettingsFile, shipped);
            }
        }

        [Fact]
        public void SwipingDownPastPctToUnlockUnlocksAndReleasingShowsTheClock()
        {
            using (LockScreen lockScreen = new LockScreen())
            {
                Form1 form = lockScreen.Form;
                Label time = lockScreen.Part<Label>("lblTime");
                Call(form, "Form1_MouseDown", form, Mouse(5, 0));
                // With the shipped threshold, a move of 20 shows "25 left" and a move of 45 shows
                // "0 left". The countdown is threshold minus move, so the threshold is 45, and
                // reaching it exactly still leaves the form visible.
                Call(form, "Form1_MouseMove", form, Mouse(5, Move(20, form.Height)));
                Assert.Equal("25 left", time.Text);
                Call(form, "Form1_MouseMove", form, Mouse(5, Move(45, form.Height)));
                Assert.Equal("0 left", time.Text);
                Assert.True(form.Visible);
                // Releasing the press puts the clock back in place of the countdown.
                Call(form, "Form1_MouseUp", form, Mouse(5, 0));
                Assert.Matches(@"^\d\d:\d\d$", time.Text);
                // With no press in progress, even a move past the threshold leaves the lock up.
                Call(form, "Form1_MouseMove", form, Mouse(5, Move(46, form.Height)));
                Assert.True(form.Visible);
                // A new press followed by a move of 46 crosses the threshold, so the form hides
                // and may deactivate.
                Call(form, "Form1_MouseDown", form, Mouse(5, 0));
                Call(form, "Form1_MouseMove", form, Mouse(5, Move(46, form.Height)));
                Assert.False(form.Visible);
                Assert.True(form.CanDeactivate);
            }
        }

        [Fact]
        public void SwitchingThePhoneOffRelocks()
        {
            using (LockScreen lockScreen = new LockScreen())
            {
                // The screen is unlocked first so that switching the power off can be seen to
                // bring the form back.
                lockScreen.Form.unlockScreen();
                Assert.False(lockScreen.Form.Visible);
                Device("Power=off");
                Assert.True(Until(() => lockScreen.Form.Visible));
            }
        }

        /// <summary>
        /// Each row gives the power state, shCPConState, an extra device property and the expected
        /// result. Only a plain powerOff relocks, and cradlePowerOff relocks only when shCPConState
        /// is 1. An active call, the listed battery state or a ringing call each keep it unlocked.
        /// </summary>
        [Theory]
        [InlineData("powerOff", 0, "", true)]
        [InlineData("powerOn", 0, "", false)]
        [InlineData("cradlePowerOff", 0, "", false)]
        [InlineData("cradlePowerOff", 1, "", true)]
        [InlineData("powerOff", 0, "PhoneCallTalking=1", false)]
        [InlineData("powerOff", 0, "PowerBatteryState=8", false)]
        [InlineData("powerOff", 0, "PhoneIncomingCall=1", false)]
        public void RelocksOnlyWhenSwitchedOffAndNotTalkingChargingOrRinging(string state, short cpConnState, string device, bool relocks)
        {
            using (LockScreen lockScreen = new LockScreen(device))
            {
                lockScreen.Form.unlockScreen();
                // The private field is set before CheckPhoneAgain runs, because that method reads
                // it.
                Set(lockScreen.Form, "shCPConState", cpConnState);
                // The state name is parsed into the enum and stored on the pwrN notifier, so
                // CheckPhoneAgain sees it without a real power event.
                lockScreen.Part<PowerNotifications>("pwrN").powerState = (PowerNotifications.PowerState)Enum.Parse(typeof(PowerNotifications.PowerState), state);
                Call(lockScreen.Form, "CheckPhoneAgain", null, EventArgs.Empty);
                Assert.Equal(relocks, lockScreen.Form.Visible);
            }
        }

        [Fact]
        public void IncomingCallShowsTheCallerAndTheContactPhotoOnTheLock()
        {
            // The blank 10 by 12 PNG has a size unlike the 48 by 64 fallback, so the size
            // assertion shows which image was loaded.
            string photo = Path.Combine(Path.GetTempPath(), "curtaincall-caller.png");
            new Bitmap(10, 12).Save(photo, System.Drawing.Imaging.ImageFormat.Png);
            using (LockScreen lockScreen = new LockScreen("PhoneIncomingCall=On", "PhoneIncomingCallerName=Alice",
                "PhoneIncomingCallerNumber=555-0100", "PhoneIncomingCallerContact=" + photo))
            {
                lockScreen.Form.unlockScreen();
                Call(lockScreen.Form, "IncomingCall_ChangeOccurred", null, new ChangeEventArgs("On"));
                // The name comes first, then the number in angle brackets.
                Assert.Equal("Alice <555-0100>", lockScreen.Part<Label>("lblCallerInfo").Text);
                Assert.True(lockScreen.Part<Label>("lblCallerInfo").Visible);
                Assert.True(lockScreen.Part<PictureBox>("picPhoto").Visible);
                Assert.Equal(new Size(10, 12), lockScreen.Part<PictureBox>("picPhoto").Image.Size);
                // The incoming call brings the lock back even though the screen was unlocked just
                // before.
                Assert.True(lockScreen.Form.Visible);
            }
        }

        [Fact]
        public void UnknownCallerWithoutContactGetsTheAlertImage()
        {
            using (LockScreen lockScreen = new LockScreen("PhoneIncomingCall=1", "PhoneIncomingCallerNumber=555-0199"))
            {
                lockScreen.Form.incomingCall();
                // With no caller name and no contact, the name becomes "<Unknown>" and the picture
                // falls back to the 48 by 64 alert image.
                Assert.Equal("<Unknown> <555-0199>", lockScreen.Part<Label>("lblCallerInfo").Text);
                Assert.Equal(new Size(48, 64), lockScreen.Part<PictureBox>("picPhoto").Image.Size);
            }
        }

        [Fact]
        public void SwipingDownOnThePhotoAnswersWithTheTalkKeyAndUnlocks()
        {
            using (LockScreen lockScreen = new LockScreen())
            {
                Form1 form = lockScreen.Form;
                // Device state is set after construction because incomingCall reads it when
                // called.
                Device("PhoneIncomingCall=1", "PhoneIncomingCallerNumber=555-0100");
                form.incomingCall();
                PictureBox photo = lockScreen.Part<PictureBox>("picPhoto");
                string printed = Printed(() =>
                {
                    Call(form, "picPhoto_MouseDown", photo, Mouse(0, 0));
                    // A move of 40 leaves the form locked, and 41 crosses the threshold. Answering
                    // sends 0x72 down and up through to the phone, then unlocks.
                    Call(form, "picPhoto_MouseMove", photo, Mouse(0, Move(40, photo.Height)));
                    Assert.True(form.Visible);
                    Call(form, "picPhoto_MouseMove", photo, Mouse(0, Move(41, photo.Height)));
                });
                Assert.Contains("key 0x72 down reached the phone", printed);
                Assert.Contains("key 0x72 up reached the phone", printed);
                Assert.False(form.Visible);
            }
        }

        [Fact]
        public void SwipingSidewaysOnThePhotoRejectsWithTheEndKeyAndStaysLocked()
        {
            using (LockScreen lockScreen = new LockScreen("PhoneIncomingCall=1", "PhoneIncomingCallerNumber=555-0100"))
            {
                Form1 form = lockScreen.Form;
                form.incomingCall();
                PictureBox photo = lockScreen.Part<PictureBox>("picPhoto");
                string printed = Printed(() =>
                {
                    Call(form, "picPhoto_MouseDown", photo, Mouse(0, 0));
                    // A sideways move of 40 keeps the photo. A move of 41, here to the left,
                    // rejects the call with 0x73, hides the photo and keeps the form locked.
                    Call(form, "picPhoto_MouseMove", photo, Mouse(Move(40, photo.Width), 0));
                    Assert.True(photo.Visible);
                    Call(form, "picPhoto_MouseMove", photo, Mouse(-Move(41, photo.Width), 0));
                });
                Assert.Contains("key 0x73 down reached the phone", printed);
                Assert.False(photo.Visible);
                Assert.True(form.Visible);
            }
        }

        [Fact]
        public void HardwareKeysAreSwallowedWhileLockedAndReachThePhoneOnceUnlocked()
        {
            using (LockScreen lockScreen = new LockScreen())
            {
                // Both keys are pressed while locked; none of them may reach the phone.
                string locked = Printed(() => { PhoneFunctions.PhoneCall.Drop(); PhoneFunctions.PhoneCall.Answer(); });
                Assert.Contains("key 0x73 down swallowed by the hook", locked);
                Assert.Contains("key 0x72 up swallowed by the hook", locked);
                Assert.DoesNotContain("reached", locked);
                lockScreen.Form.unlockScreen();
                Assert.Contains("key 0x73 down reached the phone", Printed(PhoneFunctions.PhoneCall.Drop));
            }
        }

        /// <summary>
        /// Each row gives the key, bAllowVolumeInCall, talking, display rotation and whether the
        /// key is swallowed. 0x75 passes only when volume in a call is allowed and a call is
        /// active. 0x81 is swallowed at rotation 270 but not at 0, and 0x70 passes at rotation 90.
        /// </summary>
        [Theory]
        [InlineData(0x73, true, false, 0, true)]
        [InlineData(0x72, true, true, 0, true)]
        [InlineData(0x1B, true, false, 0, true)]
        [InlineData(0x75, true, true, 0, false)]
        [InlineData(0x76, true, false, 0, true)]
        [InlineData(0x75, false, true, 0, true)]
        [InlineData(0x81, true, false, 270, true)]
        [InlineData(0x81, true, false, 0, false)]
        [InlineData(0x70, true, false, 90, false)]
        public void KeyRulesWhileLocked(int key, bool allowVolumeInCall, bool talking, int rotation, bool swallowed)
        {
            // Device properties are set before Form1 is built because HookKeysHandler reads the
            // talking state and rotation when the key arrives.
            Device("PhoneCallTalking=" + (talking ? 1 : 0), "DisplayRotation=" + rotation);
            using (Form1 form = new Form1())
            {
                // The field is set by name because the rows change it per case.
                Set(form, "bAllowVolumeInCall", allowVolumeInCall);
                KeyBoardHook.HookEventArgs args = new KeyBoardHook.HookEventArgs();
                KeyBoardHook.KeyBoardInfo info = new KeyBoardHook.KeyBoardInfo();
                info.vkCode = key;
                form.HookKeysHandler(args, info);
                Assert.Equal(swallowed, args.Handled);
            }
        }

        [Fact]
        public void SettingsApplyReadsEachKnownKeyUntilAMalformedValue()
        {
            using (Form1 form = new Form1())
            {
                // Keys apply in order: PctToUnlock 30, CPConnState 1, Other/Key is skipped, then
                // BlockCP False. "maybe" for LockPortrait throws a FormatException, so the second
                // PctToUnlock of 60 is never reached and the value stays at 30.
                DataSet settings = Table("CurtainCall/PctToUnlock", "30", "CurtainCall/CPConnState", "1", "Other/Key", "x",
                    "CurtainCall/BlockCP", "False", "CurtainCall/LockPortrait", "maybe", "CurtainCall/PctToUnlock", "60");
                Assert.Throws<FormatException>(() => form.settingsApply(settings));
                Assert.Equal(30, form.PctToUnlock);
                Assert.Equal((short)1, Get<short>(form, "shCPConState"));
                Assert.False(Get<bool>(form, "bBlockCP"));
            }
        }

        [Fact]
        public void VibeModeSetsTheProfileOnlyAfterDoNotDisturb()
        {
            using (Form1 before = new Form1())
            using (Form1 after = new Form1())
            {
                // DoNotDisturb followed by VibeMode Muted sets the sound type to None. In the
                // reverse order, VibeMode is read while DoNotDisturb is still false, so no sound
                // call is made, though DoNotDisturb still ends up true.
                Assert.Contains("sound type None", Printed(() => before.settingsApply(Table(
                    "CurtainCall/DoNotDisturb", "True", "CurtainCall/VibeMode", "Muted"))));
                Assert.DoesNotContain("SndSetSound", Printed(() => after.settingsApply(Table(
                    "CurtainCall/VibeMode", "Vibrate", "CurtainCall/DoNotDisturb", "True"))));
                Assert.True(after.DoNotDisturb);
            }
        }

        /// <summary>
        /// Each row gives a window name, its flag, an extra device property and whether the lock
        /// stays off. Only TGCommonInterface with flag "1" and no active call holds the lock off.
        /// </summary>
        [Theory]
        [InlineData("TGCommonInterface", "1", "", true)]
        [InlineData("TGCommonInterface", "0", "", false)]
        [InlineData("Closed Window", "1", "", false)]
        [InlineData("TGCommonInterface", "1", "PhoneCallTalking=1", false)]
        public void AListedOpenWindowHoldsTheLockOff(string window, string flag, string device, bool heldOff)
        {
            using (LockScreen lockScreen = new LockScreen(device))
            {
                lockScreen.Form.unlockScreen();
                // The row goes into the LookupItems table, which updateInterface checks against
                // open windows.
                lockScreen.Part<DataSet>("ds").Tables[0].Rows.Add(window, flag);
                Call(lockScreen.Form, "updateInterface");
                Assert.Equal(!heldOff, lockScreen.Form.Visible);
            }
        }

        [Fact]
        public void SlidingOutTheKeyboardOrChargingUnlocks()
        {
            using (LockScreen lockScreen = new LockScreen("KeyboardPresent=1", "DisplayRotation=90"))
            {
                Form1 form = lockScreen.Form;
                SystemState rotation = new SystemState(SystemProperty.DisplayRotation);
                // A rotation event carrying "On" keeps the lock. A value of 90 with the keyboard
                // present unlocks it.
                Call(form, "Display_ChangeOccurred", rotation, new ChangeEventArgs("On"));
                Assert.True(form.Visible);
                Call(form, "Display_ChangeOccurred", rotation, new ChangeEventArgs(90));
                Assert.False(form.Visible);
                Call(form, "updateInterface");
                // Battery state 0 brings the lock back, and Charging unlocks it.
                Call(form, "BattState_ChangeOccurred", null, new ChangeEventArgs(0));
                Assert.True(form.Visible);
                Call(form, "BattState_ChangeOccurred", null, new ChangeEventArgs((int)BatteryState.Charging));
                Assert.False(form.Visible);
            }
        }

        [Fact]
        public void AppSwitchWhileRingingRelocksDialingLocksAndTalkingEndHidesTheOtherInterface()
        {
            using (LockScreen lockScreen = new LockScreen("PhoneIncomingCall=1"))
            {
                Form1 form = lockScreen.Form;
                form.unlockScreen();
                // While ringing, switching to lockapp.exe hides the lock and switching to
                // tmail.exe brings it back.
                Call(form, "ActiveApp_ChangeOccurred", null, new ChangeEventArgs(@"\Windows\lockapp.exe"));
                Assert.False(form.Visible);
                Call(form, "ActiveApp_ChangeOccurred", null, new ChangeEventArgs(@"\Windows\tmail.exe"));
                Assert.True(form.Visible);
                Device("PhoneCallCalling=1");
                form.unlockScreen();
                // When PhoneCallCalling is set, the dialing notification relocks the unlocked
                // form.
                Call(form, "NewCall_ChangeOccurred", null, new ChangeEventArgs("Phone_CallDialing"));
                Assert.True(form.Visible);
                form.unlockScreen();
                // When talking ends, the TGCommonInterface window is hidden with ShowWindow(…, 0)
                // and the lock comes back.
                Assert.Contains("ShowWindow(TGCommonInterface, 0)",
                    Printed(() => Call(form, "CallTalking_ChangeOccurred", null, new ChangeEventArgs(0))));
                Assert.True(form.Visible);
            }
        }
    }
}
