/*
 * Checks the lock screen's status bar, alert and calendar controls against device states written
 * line by line with Device. Private members are reached by name through Get and Call. The theories
 * pin down the order in which each control tries its cases, since only the first case that holds
 * is shown.
 */
using System.Windows.Forms;
using CurtainCallControls;
using Xunit;
using static CurtainCall2.Tests.Phone;

namespace CurtainCall2.Tests
{
    public class ControlTests
    {
        [Fact]
        public void StatusBarShowsTheStateAndFollowsItsChanges()
        {
            ForgetNotifications();
            // 150 is above a full battery, yet the bar shows 100, so the value is capped at the
            // progress bar's range.
            Device("BatteryLifePercent=150");
            statusBar bar = new statusBar();
            bar.Init();
            // Home and 3G come from device lines this test does not set.
            Assert.Equal("Home", Get<Label>(bar, "lblphonename").Text);
            Assert.Equal("3G", Get<Label>(bar, "lblphonetype").Text);
            Assert.Equal(100, Get<ProgressBar>(bar, "retBattery").Value);
            // These changes come after Init and must reach the labels through the change
            // notifications alone. The assertions wait with Until because SystemState polls the
            // device file only every 500 ms.
            Device("PhoneHomeService=0", "PhoneRoaming=1", "PowerBatteryStrength=40", "BatteryLifePercent=40",
                "CellularSystemAvailableHsdpa=0", "CellularSystemAvailableGprs=1", "PowerBatteryState=8");
            Assert.True(Until(() => Get<Label>(bar, "lblphonename").Text == "Roaming"));
            Assert.True(Until(() => Get<ProgressBar>(bar, "retBattery").Value == 40));
            Assert.True(Until(() => Get<Label>(bar, "lblphonetype").Text == "GPRS/CSD"));
        }

        [Theory]
        [InlineData(47, "", 2)]
        [InlineData(50, "", 2)]
        [InlineData(70, "", 4)]
        [InlineData(90, "PhoneIncomingCall=1", 0)]
        public void SignalBarsRoundHalfToEvenAndShowNoneWhileRinging(int strength, string device, int bars)
        {
            Device(device);
            // The cases fit strength / 20 rounded half to even: 47 gives 2.35 and so 2, 50 gives
            // 2.5 and so 2, and 70 gives 3.5 and so 4. An incoming call gives 0 bars whatever the
            // strength.
            Assert.Equal(bars, (int)Call(new statusBar(), "signalDisplay", strength));
        }

        [Theory]
        [InlineData("Home", "PhoneRoaming=1", "PhoneNoService=1")]
        [InlineData("Roaming", "PhoneHomeService=0", "PhoneRoaming=1", "PhoneNoService=1")]
        [InlineData("No Signal", "PhoneHomeService=0", "PhoneNoService=1", "PhoneSearchingForService=1")]
        [InlineData("Out of Service", "PhoneHomeService=0", "PhoneSearchingForService=1")]
        [InlineData("Unknown", "PhoneHomeService=0")]
        public void ServiceIsTheFirstStateThatHolds(string service, params string[] device)
        {
            Device(device);
            // The device lines make several states hold at once, and the expected names show the
            // order checked: home service first, then roaming, then no service, then searching,
            // with Unknown when none holds.
            Assert.Equal(service, Call(new statusBar(), "getServiceStatus"));
        }

        [Theory]
        [InlineData("evdo", "CellularSystemAvailableEvdo=1")]
        [InlineData("UMTS", "CellularSystemAvailableHsdpa=0", "CellularSystemAvailableUmts=1", "CellularSystemAvailableGprs=1")]
        [InlineData("XXX", "CellularSystemAvailableHsdpa=0")]
        public void NetworkTypeIsTheFirstNetworkAvailable(string network, params string[] device)
        {
            // Evdo is tried first. With HSDPA off, UMTS wins over GPRS, and with only HSDPA
            // switched off the label shows XXX.
            Device(device);
            statusBar bar = new statusBar();
            Call(bar, "phonetypeDisplay");
            // The result is read from the label that phonetypeDisplay sets, not from the call's
            // return.
            Assert.Equal(network, Get<Label>(bar, "lblphonetype").Text);
        }

        [Theory]
        [InlineData(6, "Wi-Fi Signal=Association OK Signal OK", "External Power=Full")]
        [InlineData(7, "Wi-Fi Signal=Association OK Signal Bad")]
        [InlineData(6, "External Power=Charging", "Volume=0x66666666")]
        [InlineData(7, "External Power=Full")]
        [InlineData(2, "Volume=0x66666666")]
        [InlineData(5, "Volume=0xffffffff")]
        [InlineData(0, "Volume=0x12345678")]
        public void WifiThenPowerThenVolumeChooseTheIcon(int icon, params string[] device)
        {
            Device(device);
            statusBar bar = new statusBar();
            bar.RefreshControls();
            // The cases give the priority. A Wi-Fi line decides over power: an OK signal with Full
            // power gives 6, while Full alone gives 7. Power decides over volume: Charging with
            // volume 0x66666666 gives 6, while that volume alone gives 2.
            Assert.Equal(icon, Call(bar, "wifiSignallevel"));
        }

        [Fact]
        public void AlertsShowTheCountsAndNoneUnderDoNotDisturb()
        {
            Device("PhoneMissedCalls=2", "MessagingSmsUnread=0", "MessagingTotalEmailUnread=1", "MessagingVoiceMailTotalUnread=3");
            CellContactNotification alerts = new CellContactNotification();
            alerts.Init();
            Assert.Equal("2 missed calls", Get<Label>(alerts, "lblMissedCalls").Text);
            // Zero unread SMS hides the label rather than showing a zero count, and a count of 1
            // takes the singular, as in "1 new e-mail".
            Assert.False(Get<Label>(alerts, "lblTexts").Visible);
            Assert.Equal("1 new e-mail", Get<Label>(alerts, "lblEmail").Text);
            Assert.True(Get<Label>(alerts, "lblVoicemail").Visible);
            // Setting DoNotDisturb alone hides every alert label, with no further Init or refresh.
            alerts.DoNotDisturb = true;
            foreach (string alert in new[] { "lblMissedCalls", "lblEmail", "lblVoicemail" })
                Assert.False(Get<Label>(alerts, alert).Visible);
        }

        [Fact]
        public void CalendarShowsTheNextAppointmentAndTheTasksDue()
        {
            Device("CalendarNextAppointmentStartTime=Tomorrow 10:00", "TasksDue=1");
            MyUserControls.CalendarTask calendar = new MyUserControls.CalendarTask();
            calendar.Init();
            // Only the start time and task count are written above, so this expectation depends on
            // the device state already giving the subject Dentist.
            Assert.Equal("Dentist", Get<Label>(calendar, "lblAppointment").Text);
            Assert.Equal("Tomorrow 10:00", Get<Label>(calendar, "lblStartTime").Text);
            Assert.Equal("1 task due", Get<Label>(calendar, "lblTasks").Text);
            // An empty subject line makes the control fall back to its no-appointment text on the
            // next RefreshControls.
            Device("CalendarNextAppointmentSubject=", "TasksDue=0");
            calendar.RefreshControls();
            Assert.Equal("No upcoming appointments", Get<Label>(calendar, "lblAppointment").Text);
        }
    }
}
