/*
 * Holds one process's id, thread count, base address and parent id in read-only fields that only
 * the constructor sets.
 */
using System;

namespace Bralaro.API
{
    /// <summary>One process of a Toolhelp snapshot, as ProcessCE.GetProcesses lists it.</summary>
    public class ProcessInfo
    {
        /// <summary>
        /// Only the process id is an IntPtr; the other three values are plain ints.
        /// </summary>
        public readonly IntPtr Pid;
        public readonly int ThreadCount;
        public readonly int BaseAddress;
        public readonly int ParentID;

        public ProcessInfo(IntPtr pid, int threadCount, int baseAddress, int parentId)
        {
            Pid = pid;
            ThreadCount = threadCount;
            BaseAddress = baseAddress;
            ParentID = parentId;
        }
    }
}
