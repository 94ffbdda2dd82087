using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CurtainCall2.Tests
{
    /// <summary>
    /// The tests' phone: their own device file for the stand-in, the program's private parts, what
    /// the phone prints, and the dialogs the program opens.
    /// </summary>
    static class Phone
    {
        public static readonly string Folder = Path.GetDirectoryName(new Uri(typeof(Form1).Assembly.CodeBase).LocalPath);
        static readonly string DeviceFile = Path.Combine(Path.GetTempPath(), "curtaincall-tests-device.txt");
        const string Defaults = "Power=on\nPhoneCallTalking=0\nPowerBatteryState=0\nPhoneSignalStrength=80\nPhoneHomeService=1\nCellularSystemAvailableHsdpa=1\n" +
            "BatteryLifePercent=80\nPhoneMissedCalls=2\nCalendarNextAppointmentSubject=Dentist\nWindows=TGCommonInterface\n";
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static Phone()
        {
            Environment.SetEnvironmentVariable("DEVICE_STATE", DeviceFile);
            Device();
        }

        /// <summary>Writes the device file: the defaults, then the given Name=value lines, which win.</summary>
        public static void Device(params string[] lines)
        {
            File.WriteAllText(DeviceFile, Defaults + string.Join("\n", lines) + "\n");
        }

        /// <summary>
        /// Switches the phone back on after a test switched it off, once no lock screen listens,
        /// and waits until the stand-in has seen it, so that no later lock screen gets that
        /// transition while it starts.
        /// </summary>
        public static void SwitchOnAgain()
        {
            if (File.ReadAllText(DeviceFile).Contains("Power=off"))
                Printed(() => Device(), "coredll: power on");
        }

        public static object Call(object target, string method, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(method, Members).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, Members).GetValue(target);
        }

        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, Members).SetValue(target, value);
        }

        public static MouseEventArgs Mouse(int x, int y)
        {
            return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
        }

        /// <summary>The shortest move, in pixels, that makes percent of length in whole percent.</summary>
        public static int Move(int percent, int length)
        {
            return (percent * length + 99) / 100;
        }

        public static DataSet Table(params string[] keysAndValues)
        {
            DataSet ds = new DataSet();
            DataTable table = ds.Tables.Add("Setting");
            table.Columns.Add("Key");
            table.Columns.Add("Value");
            for (int i = 0; i < keysAndValues.Length; i += 2)
                table.Rows.Add(keysAndValues[i], keysAndValues[i + 1]);
            return ds;
        }

        /// <summary>Pumps the UI thread's messages until done holds, for three seconds at most.</summary>
        public static bool Until(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(3);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        [DllImport("libc")] static extern int dup(int fd);
        [DllImport("libc")] static extern int dup2(int fd, int fd2);
        [DllImport("libc")] static extern int close(int fd);

        /// <summary>
        /// What the phone prints on standard output while the action runs, and after it until the
        /// awaited text, for three seconds at most.
        /// </summary>
        public static string Printed(Action action, string awaited = "")
        {
            string file = Path.GetTempFileName();
            Console.Out.Flush();
            int saved = dup(1);
            using (FileStream output = File.OpenWrite(file))
                dup2(output.SafeFileHandle.DangerousGetHandle().ToInt32(), 1);
            try
            {
                action();
                DateTime end = DateTime.Now.AddSeconds(3);
                while (!File.ReadAllText(file).Contains(awaited) && DateTime.Now < end)
                    Thread.Sleep(50);
            }
            finally
            {
                Console.Out.Flush();
                dup2(saved, 1);
                close(saved);
            }
            return File.ReadAllText(file);
        }

        /// <summary>Runs the action, and each step on the next dialog that opens meanwhile.</summary>
        public static void Answering(Action action, params Action<Form>[] steps)
        {
            Queue<Action<Form>> queue = new Queue<Action<Form>>(steps);
            Form answered = null;
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
            {
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                    if (dialog != null && dialog != answered && queue.Count > 0)
                    {
                        answered = dialog;
                        dialog.BeginInvoke(queue.Dequeue(), dialog);
                    }
                };
                timer.Start();
                action();
            }
            Assert.Empty(queue);
        }

        public static Action<Form> Press(string button)
        {
            return dialog => ((Button)dialog.Controls.Find(button, true)[0]).PerformClick();
        }

        public static void Answer(Form messageBox)
        {
            messageBox.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Drops the state notifications made on this thread, so that the handlers of a closed
        /// form are no longer called when a later test changes the device file.
        /// </summary>
        public static void ForgetNotifications()
        {
            object watched = typeof(Microsoft.WindowsMobile.Status.SystemState).GetField("watched", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            if (watched != null)
                ((System.Collections.IList)watched).Clear();
        }

        /// <summary>Runs the action on a UI thread of its own, for what quits that thread's message loop.</summary>
        public static void OnOwnThread(Action action)
        {
            Exception failure = null;
            Thread thread = new Thread(() =>
            {
                try { action(); }
                catch (Exception e) { failure = e; }
            });
            thread.Start();
            thread.Join();
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
        }
    }

    /// <summary>The lock screen as the program starts it; disposing it stops its hook and power notifications.</summary>
    sealed class LockScreen : IDisposable
    {
        public readonly Form1 Form = new Form1();

        public LockScreen(params string[] device)
        {
            Phone.Device(device);
            Form.StartPosition = FormStartPosition.Manual;
            Form.Location = new System.Drawing.Point(0, 0);
            Form.Show();
        }

        public T Part<T>(string field)
        {
            return Phone.Get<T>(Form, field);
        }

        public void Dispose()
        {
            Part<KeyBoardHook.HookKeys>("hKeyBoardHooks").Stop();
            Part<PowerNotifications>("pwrN").Stop();
            Form.Dispose();
            Phone.ForgetNotifications();
            Phone.SwitchOnAgain();
        }
    }
}
