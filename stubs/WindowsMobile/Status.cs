// Stand-in for the phone's Microsoft.WindowsMobile.Status: every state is read afresh from the
// device file (Name=value lines, its path in DEVICE_STATE) that a person edits to drive the phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.WindowsMobile.PocketOutlook;

namespace Microsoft.WindowsMobile.Status
{
    public enum SystemProperty
    {
        Time, PhoneIncomingCall, PhoneIncomingCallerName, PhoneIncomingCallerContact, PhoneCallTalking,
        PhoneCallCalling, DisplayRotation, PowerBatteryState, PowerBatteryStrength, ActiveApplication,
        PhoneSignalStrength, PhoneHomeService, PhoneRoaming, PhoneNoService, PhoneSearchingForService
    }

    public enum BatteryState { Normal = 0, Charging = 8 }

    public enum ActiveSyncStatus { None = 0, Synchronizing = 1 }

    public delegate void ChangeEventHandler(object sender, ChangeEventArgs args);

    public class ChangeEventArgs : EventArgs
    {
        private readonly object newValue;
        public ChangeEventArgs(object value) { newValue = value; }
        public object NewValue { get { return newValue; } }
    }

    /// <summary>
    /// A notification raises Changed on the thread that made it (the UI thread) when its line of
    /// the device file changes; Time follows the machine's clock by the minute.
    /// </summary>
    public class SystemState
    {
        [ThreadStatic]
        private static List<SystemState> watched;
        [ThreadStatic]
        private static Timer poll;
        private static readonly Dictionary<string, string> registryWritten = new Dictionary<string, string>();
        private readonly SystemProperty property;
        private object lastValue;

        public event ChangeEventHandler Changed;

        public SystemState(SystemProperty property)
        {
            this.property = property;
            lastValue = Value(property);
            if (poll == null)
            {
                watched = new List<SystemState>();
                poll = new Timer();
                poll.Interval = 500;
                poll.Tick += delegate
                {
                    foreach (SystemState state in watched.ToArray())
                    {
                        object value = Value(state.property);
                        if (!value.Equals(state.lastValue) && state.Changed != null)
                            state.Changed(state, new ChangeEventArgs(value));
                        state.lastValue = value;
                    }
                };
                poll.Start();
            }
            watched.Add(this);
        }

        private static object Value(SystemProperty property)
        {
            string text = property == SystemProperty.Time ? DateTime.Now.ToString("HH:mm") : Text(property.ToString());
            int number;
            if (int.TryParse(text, out number))
                return number;
            return text;
        }

        /// <summary>
        /// The value of the device file's line Name=value, "" where there is none. The file's
        /// Wi-Fi Signal and External Power lines are kept in the registry key where the phone
        /// holds them.
        /// </summary>
        internal static string Text(string name)
        {
            Dictionary<string, string> lines = new Dictionary<string, string>();
            string path = DevicePath;
            if (path != null && File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int equals = line.IndexOf('=');
                    if (equals > 0)
                        lines[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                }
            }
            // Reading any state here also copies the file's Wi-Fi Signal and External Power lines
            // into HKLM\System\State\Hardware, rewriting a value only when it differs from the
            // last one written; the library's state properties only read.
            lock (registryWritten)
            {
                foreach (string hardware in new string[] { "Wi-Fi Signal", "External Power" })
                {
                    string value = lines.ContainsKey(hardware) ? lines[hardware] : "";
                    if (!registryWritten.ContainsKey(hardware) || registryWritten[hardware] != value)
                    {
                        Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\System\\State\\Hardware", hardware, value);
                        registryWritten[hardware] = value;
                    }
                }
            }
            return lines.ContainsKey(name) ? lines[name] : "";
        }

        internal static string DevicePath
        {
            get { return Environment.GetEnvironmentVariable("DEVICE_STATE"); }
        }

        private static bool Bool(string name)
        {
            string text = Text(name);
            return text.Length > 0 && text != "0" && !text.Equals("false", StringComparison.OrdinalIgnoreCase);
        }

        private static int Int(string name)
        {
            int number;
            int.TryParse(Text(name), out number);
            return number;
        }

        public static bool PhoneIncomingCall { get { return Bool("PhoneIncomingCall"); } }
        public static string PhoneIncomingCallerName { get { return Text("PhoneIncomingCallerName"); } }
        public static string PhoneIncomingCallerNumber { get { return Text("PhoneIncomingCallerNumber"); } }
        public static bool PhoneCallTalking { get { return Bool("PhoneCallTalking"); } }
        public static bool PhoneCallCalling { get { return Bool("PhoneCallCalling"); } }
        public static bool PhoneActiveDataCall { get { return Bool("PhoneActiveDataCall"); } }
        public static int ConnectionsCount { get { return Int("ConnectionsCount"); } }
        public static bool KeyboardPresent { get { return Bool("KeyboardPresent"); } }
        public static int DisplayRotation { get { return Int("DisplayRotation"); } }
        public static ActiveSyncStatus ActiveSyncStatus { get { return (ActiveSyncStatus)Int("ActiveSyncStatus"); } }
        public static BatteryState PowerBatteryState { get { return (BatteryState)Int("PowerBatteryState"); } }
        public static int PhoneSignalStrength { get { return Int("PhoneSignalStrength"); } }
        public static bool PhoneHomeService { get { return Bool("PhoneHomeService"); } }
        public static bool PhoneRoaming { get { return Bool("PhoneRoaming"); } }
        public static bool PhoneNoService { get { return Bool("PhoneNoService"); } }
        public static bool PhoneSearchingForService { get { return Bool("PhoneSearchingForService"); } }
        public static bool CellularSystemAvailableEvdo { get { return Bool("CellularSystemAvailableEvdo"); } }
        public static bool CellularSystemAvailableEdge { get { return Bool("CellularSystemAvailableEdge"); } }
        public static bool CellularSystemAvailable1xrtt { get { return Bool("CellularSystemAvailable1xrtt"); } }
        public static bool CellularSystemAvailableEvdv { get { return Bool("CellularSystemAvailableEvdv"); } }
        public static bool CellularSystemAvailableHsdpa { get { return Bool("CellularSystemAvailableHsdpa"); } }
        public static bool CellularSystemAvailableUmts { get { return Bool("CellularSystemAvailableUmts"); } }
        public static bool CellularSystemAvailableGprs { get { return Bool("CellularSystemAvailableGprs"); } }
        public static int PhoneMissedCalls { get { return Int("PhoneMissedCalls"); } }
        public static int MessagingSmsUnread { get { return Int("MessagingSmsUnread"); } }
        public static int MessagingTotalEmailUnread { get { return Int("MessagingTotalEmailUnread"); } }
        public static int MessagingVoiceMailTotalUnread { get { return Int("MessagingVoiceMailTotalUnread"); } }
        public static string CalendarNextAppointmentSubject { get { return Text("CalendarNextAppointmentSubject"); } }
        public static string CalendarNextAppointmentStartTime { get { return Text("CalendarNextAppointmentStartTime"); } }
        public static int TasksDue { get { return Int("TasksDue"); } }

        /// <summary>Null for an empty line, else a contact whose picture is the image file it names.</summary>
        public static Contact PhoneIncomingCallerContact
        {
            get
            {
                string picture = Text("PhoneIncomingCallerContact");
                if (picture.Length == 0)
                    return null;
                // The phone library gives the caller's Pocket Outlook contact; this stub builds
                // one holding only a picture, loaded from the named file beside the device file,
                // and with no picture when that file is missing.
                return new Contact(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(DevicePath)), picture));
            }
        }
    }
}

namespace Microsoft.WindowsMobile.PocketOutlook
{
    public class Contact
    {
        private readonly System.Drawing.Bitmap picture;
        internal Contact(string pictureFile)
        {
            if (File.Exists(pictureFile))
                picture = new System.Drawing.Bitmap(pictureFile);
        }
        public System.Drawing.Bitmap Picture { get { return picture; } }
    }
}
