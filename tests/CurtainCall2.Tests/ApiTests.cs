/*
 * Tests the process and window helpers, the XML data-set storage and the hot-key filter of the
 * message window. Results are checked through return values, real processes, files under Folder
 * and text captured from printed output. Each test sets up the device lines, files or processes it
 * needs itself.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Bralaro.API;
using Xunit;
using static CurtainCall2.Tests.Phone;

namespace CurtainCall2.Tests
{
    public class ApiTests
    {
        [Fact]
        public void ProcessesAreListedAndOneIsFoundAndKilledByItsPath()
        {
            Process self = Process.GetCurrentProcess();
            // Single fails unless exactly one listed process has this host's id, and the host is
            // expected to run more than one thread.
            ProcessInfo me = ProcessCE.GetProcesses().Single(p => p.Pid.ToInt32() == self.Id);
            Assert.True(me.ThreadCount > 1);
            // The copy is named with this process's id, so its path is unique to this run and
            // matches no other process.
            string copy = Path.Combine(Path.GetTempPath(), "curtaincall-sleep-" + self.Id);
            File.Copy("/bin/sleep", copy, true);
            using (Process sleeper = Process.Start(copy, "60"))
            {
                // Until allows for the started process not being listed at once.
                Assert.True(Until(() => ProcessCE.FindProcessPID(copy).ToInt32() == sleeper.Id));
                // The path is passed upper-cased, so matching by path ignores case.
                Assert.True(ProcessCE.FindAndKill(copy.ToUpper()));
                Assert.True(sleeper.WaitForExit(5000));
            }
            // With the process gone, a second attempt finds nothing and returns false.
            Assert.False(ProcessCE.FindAndKill(copy));
            File.Delete(copy);
        }

        [Fact]
        public void WindowsAreFoundHiddenAndMaximizedByTitle()
        {
            // The device lines list the open windows by title; a title that is not listed gives
            // IntPtr.Zero.
            Device("Windows=Calendar,TGCommonInterface");
            Assert.Equal(IntPtr.Zero, ProcessCE.WindowHandleGet("Closed Window"));
            Assert.NotEqual(IntPtr.Zero, ProcessCE.WindowHandleGet("TGCommonInterface"));
            string printed = Printed(() => { ProcessCE.HideApp("Calendar"); ProcessCE.MaximizeApp("TGCommonInterface"); });
            // 0 and 3 are the ShowWindow commands to hide and to maximize.
            Assert.Contains("ShowWindow(Calendar, 0)", printed);
            Assert.Contains("ShowWindow(TGCommonInterface, 3)", printed);
        }

        [Fact]
        public void XmlFilesAreReadSavedOnlyOverExistingOnesAndWrittenWhenMissing()
        {
            CurtainCallControls.CurtainCallXML xml = new CurtainCallControls.CurtainCallXML();
            string folder = Path.Combine(Folder, "xmltest");
            // Removing the folder first keeps files from an earlier run from making absent.xml
            // exist.
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            // Reading a missing file gives a data set with no tables and creates the file, which
            // the save at 360 relies on. The backslash paths resolve under Folder, as the
            // File.Exists checks show.
            Assert.Empty(xml.xmlFileToDataSet(@"xmltest\new.xml").Tables);
            Assert.True(File.Exists(Path.Combine(folder, "new.xml")));
            DataSet items = Table("a", "b");
            // Saving to a file that does not exist writes nothing.
            xml.datasetToXmlFile(items, @"xmltest\absent.xml");
            Assert.False(File.Exists(Path.Combine(folder, "absent.xml")));
            xml.datasetToXmlFile(items, @"xmltest\new.xml");
            Assert.Equal("b", xml.xmlFileToDataSet(@"xmltest\new.xml").Tables[0].Rows[0][1]);
        }

        [Fact]
        public void HotKeyMessagesAreSwallowedWhileTheFormBlocksHardwareKeys()
        {
            using (Form1 form = new Form1())
            {
                internalMessageWindow window = new internalMessageWindow(form);
                // WndProc is non-public, so it is invoked through reflection, with the message
                // boxed into the argument array.
                MethodInfo wndProc = typeof(internalMessageWindow).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
                Func<string> send = () => Printed(() =>
                {
                    // A hot key and one other message are sent each time, and the printed text
                    // shows which of them were passed on.
                    foreach (int message in new[] { internalMessageWindow.WM_HOTKEY, 0x0010 })
                    {
                        Microsoft.WindowsCE.Forms.Message msg = new Microsoft.WindowsCE.Forms.Message();
                        msg.Msg = message;
                        wndProc.Invoke(window, new object[] { msg });
                    }
                });
                string printed = send();
                // As constructed here, the form blocks hardware keys: the hot key is swallowed
                // while the other message still passes.
                Assert.DoesNotContain("0x0312", printed);
                Assert.Contains("message 0x0010 passed on", printed);
                // Clearing the flag lets the hot key through on the next send.
                form.bBlockHardwareKeys = false;
                Assert.Contains("message 0x0312 passed on", send());
            }
        }
    }
}
