using System;
using System.Text;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Collections.Generic;
using CurtainCall2.Properties;

namespace Bralaro.API
{

    /// <summary>
    /// Lists and ends processes through a Toolhelp snapshot, and hides, finds or maximizes windows
    /// through coredll.
    /// </summary>
    public static class ProcessCE
    {

        #region Static methods

        #region Constants
        private const int MAX_PATH = 260;
        private const int TH32CS_SNAPPROCESS = 0x00000002;
        /// <summary>
        /// Combined with TH32CS_SNAPPROCESS so that heap lists are left out of the snapshot.
        /// </summary>
        private const int TH32CS_SNAPNOHEAPS = 0x40000000;
        /// <summary>
        /// A failed snapshot returns -1, not zero, so both snapshot checks compare against this
        /// value.
        /// </summary>
        private const int INVALID_HANDLE_VALUE = -1;
        /// <summary>
        /// Process32First and Process32Next return 1 while entries remain, and the loops stop on
        /// any other value.
        /// </summary>
        private const int TRUE = 1;
        private const int SW_HIDE = 0;
        private const int SW_MAXIMIZE = 3;
        #endregion Constants
        #region PInvokes
        #region Application Closing Functions

        /// <summary>
        /// Must match the native process entry layout. Size has to be set to Marshal.SizeOf before
        /// Process32First, or the walk returns no entries.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct ProcessEntry
        {
            public uint Size;
            public uint Usage;
            public uint ProcessId;
            public uint DefaultHeapId;
            public uint ModuleId;
            public uint ThreadCount;
            public uint ParentProcessId;
            public int PriorityClassBase;
            public uint Flags;

            /// <summary>
            /// ByValTStr embeds MAX_PATH (260) characters inline, which keeps MemoryBase and
            /// AccessKey at the offsets the native side expects.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]          // full path
            public string ExeFile;
            public uint MemoryBase;
            public uint AccessKey;
        }

        [DllImport("toolhelp.dll", SetLastError = true)]
        private static extern IntPtr CreateToolhelp32Snapshot(
                                                              uint dwflags,
                                                              uint th32ProcessID);
        // Closes the toolhelp object becaue with CF 3.5 GC does not 
        // destroy native object references.
        [DllImport("toolhelp.dll")]
        private static extern int CloseToolhelp32Snapshot(
                                                          IntPtr handle);

        // Retrieves information about the first process encountered 
        // in a system snapshot.
        [DllImport("toolhelp.dll", CharSet = CharSet.Auto)]
        private static extern int Process32First(
                                                 IntPtr hSnapshot,
                                                 ref ProcessEntry lppe);

        // Retrieves a process's information to iterate its entries.
        [DllImport("toolhelp.dll", CharSet = CharSet.Auto)]
        private static extern int Process32Next(
                                                IntPtr hSnapshot,
                                                ref ProcessEntry lppe);

        // Get full path to the file a process is created from.
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern int GetModuleFileName(
                                                IntPtr hModule,
                                                StringBuilder filepath,
                                                int size);

        // Kills a process.
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern bool TerminateProcess(
                                                    IntPtr hProcessHandle,
                                                    uint uiExitCode);

        // Opens a process to support TerminateProcess.
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern IntPtr OpenProcess(
                                                 Int32 accessFlag,
                                                 bool bInherit,
                                                 Int32 dwProcessId);

        // Closes an active handle to a process. In the remove kill case above it clears the handle 
        // for the remote process resource.
        [DllImport("coredll.dll")]
        private static extern bool CloseHandle(
                                               IntPtr hHandle);

        #endregion Application Closing Functions
        #region Visibility Functions
        /// <summary>
        /// The return value reports the previous visibility, not success, and callers here ignore
        /// it.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern int ShowWindow(IntPtr handle, int flag);

        /// <summary>
        /// Returns IntPtr.Zero when no window has the given title. When several match, which one is
        /// returned is not controlled here.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        #endregion Visibility Functions
        #endregion Pinvokes
        #region Process Retrievals
        /// <summary>Retrieve a list of the current processes.</summary>
        /// <returns>An array of the running processes</returns>
        public static ProcessInfo[] GetProcesses()
        {
            var processes = new List<ProcessInfo>();
            // The second argument only selects a process for per-process snapshots, so 0 is used
            // for the whole-system list.
            IntPtr handle = CreateToolhelp32Snapshot(TH32CS_SNAPPROCESS | TH32CS_SNAPNOHEAPS, 0);
            if (handle == (IntPtr)INVALID_HANDLE_VALUE)
                throw new Win32Exception(Marshal.GetLastWin32Error(), Resources.toolhelpthrow);

            try
            {
                ProcessEntry info = new ProcessEntry();
                // Size must be set before the first Process32First call, because the native side
                // uses it to check the layout.
                info.Size = (uint)Marshal.SizeOf(info);
                // One entry is reused for the whole walk. Each Add copies the values out before
                // Process32Next overwrites them.
                for (int retval = Process32First(handle, ref info); TRUE == retval; retval = Process32Next(handle, ref info))
                    processes.Add(new ProcessInfo(new IntPtr((int)info.ProcessId), (int)info.ThreadCount, (int)info.MemoryBase, (int)info.ParentProcessId));
            }
            finally
            {
                // Runs even if adding an entry throws, so the snapshot handle is always released.
                CloseToolhelp32Snapshot(handle);
            }
            // Returns an empty array when the walk yields no entries.
            return processes.ToArray();
        }

        #endregion
        #region Process Killing
        /// <summary>This will find and kill the specified process based off of a full path.</summary>
        /// <param name="fullpath" type="System.String">
        ///    <para>The full path to the executable file being executed.</para>
        /// </param>
        /// <returns>True or false based on the result of the search and kill for the process.</returns>
        public static bool FindAndKill(string fullpath)
        {

            // Returns false only when no process matches. Failures to open or terminate a match
            // surface as Win32Exception, not false.
            IntPtr ProcessPtr = FindProcessPID(fullpath);
            if (ProcessPtr == IntPtr.Zero) return false;

            KillProcess(ProcessPtr);
            return true;
        }

        /// <summary>This will close the specified process. </summary>
        /// <param name="pid" type="System.IntPtr">
        /// <para>The process to terminate.</para>
        /// </param>
        internal static void KillProcess(IntPtr pid)
        {
            // Only terminate access is requested.
            const int PROCESS_TERMINATE = 1;
            IntPtr hProcess = OpenProcess(PROCESS_TERMINATE, false, (int)pid);
            if (hProcess == IntPtr.Zero)
                throw new Win32Exception(Marshal.GetLastWin32Error(), Resources.openprocessthrow);
            try
            {
                // The ended process is given exit code 0.
                bool result = TerminateProcess(hProcess, 0);
                if (!result)
                    throw new Win32Exception(Marshal.GetLastWin32Error(), Resources.terminateprocessthrow);
            }
            finally
            {
                // Closed whether TerminateProcess succeeded or threw.
                CloseHandle(hProcess);
            }
        }

        /// <summary>This will return the Process ID (PID) based on the file path. </summary>
        /// <param name="fullpath" type="System.String">
        ///    <para>The full path to the executable file being executed.</para>
        /// </param>
        /// <returns>This returns the Process ID (PID) based of the file name.</returns>
        public static IntPtr FindProcessPID(string fullpath)
        {
            // Both sides are lowercased, so the path match ignores case. A null path throws here,
            // before any snapshot is taken.
            fullpath = fullpath.ToLower();
            IntPtr handle = CreateToolhelp32Snapshot(TH32CS_SNAPPROCESS | TH32CS_SNAPNOHEAPS, 0);
            if (handle == (IntPtr)INVALID_HANDLE_VALUE)
                throw new Win32Exception(Marshal.GetLastWin32Error(), Resources.createtoolhelpthrow);

            try
            {
                ProcessEntry info = new ProcessEntry();
                info.Size = (uint)Marshal.SizeOf(info);
                // One 1024-character buffer is reused for every process, and GetModuleFileName
                // writes into it in place.
                StringBuilder sb = new StringBuilder(1024);
                for (int retval = Process32First(handle, ref info); TRUE == retval; retval = Process32Next(handle, ref info))
                {
                    // The process ID is passed to GetModuleFileName as the module handle. The same
                    // value is returned on a match, and KillProcess opens it as a PID.
                    IntPtr hModule = new IntPtr((int)info.ProcessId);
                    GetModuleFileName(hModule, sb, sb.Capacity);
                    // The whole path must match, and the first match in snapshot order wins.
                    if (sb.ToString().ToLower() == fullpath)
                        return hModule;
                }
            }
            finally
            {
                CloseToolhelp32Snapshot(handle);
            }
            // Zero means not found, and FindAndKill relies on that.
            return IntPtr.Zero;
        }
        #endregion
        #region Visbility Controls
        /// <summary>
        /// This will hide the application that is receiving the window handle.
        /// </summary>
        /// <param name="WindowHandle">The window handle to hide.</param>
        public static void windowHide(IntPtr WindowHandle)
        {
            // SW_HIDE only hides the window. The process keeps running and can be shown again.
            ShowWindow(WindowHandle, SW_HIDE);
        }
        /// <summary>
        /// This will hide the Window Title.  If more than one window are in existence with the same title, this is not the best method to use.
        /// Your best two options are to work with the window handle directly or locate the application through the Process List.
        /// </summary>
        /// <param name="WindowTitle">the title of the window to hide.</param>
        public static void HideApp(string WindowTitle)
        {
            // Define my window handle.
            IntPtr prtMyWindowHandle = IntPtr.Zero;

            /* Set the windows handle to the windows handle found by the FindWindow function. */
            prtMyWindowHandle = FindWindow(null, WindowTitle);

            /* Hide the application. */
            ShowWindow(prtMyWindowHandle, SW_HIDE);
        }
        /// <summary>
        /// This will retrieve the window handle.
        /// </summary>
        /// <param name="WindowTitle">The window title.</param>
        /// <returns>The windows handle for the passed window title.</returns>
        public static IntPtr WindowHandleGet(string WindowTitle)
        {
            // Define my window handle.
            IntPtr prtMyWindowHandle = IntPtr.Zero;

            /* Set the windows handle to the windows handle found by the FindWindow function. */
            prtMyWindowHandle = FindWindow(null, WindowTitle);

            /* Return the windows handle. */
            return prtMyWindowHandle;
        }
        /// <summary>
        /// This will maximize the window title.  If more than one window are in existence with the same title, this is not the best method to use.
        /// Your best two options are to work with the window handle directly or locate the application through the Process List.
        /// </summary>
        /// <param name="WindowTitle">the title of the window to maximize.</param>
        public static void MaximizeApp(string WindowTitle)
        {
            // Define my window handle.
            IntPtr prtMyWindowHandle = IntPtr.Zero;

            /* Set the windows handle to the windows handle found by the FindWindow function. */
            prtMyWindowHandle = FindWindow(null, WindowTitle);

            /* Maximize the application. */
            ShowWindow(prtMyWindowHandle, SW_MAXIMIZE);
        }
        #endregion
        #endregion
    }
}
