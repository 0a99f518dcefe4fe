/*
 * Enumerates running processes through the Toolhelp snapshot API and reports each one to callbacks
 * supplied by the caller. ListProcs takes one system-wide snapshot and walks it with
 * Process32First/Process32Next. For every entry it calls the name callback, then takes a module
 * snapshot of that process and passes the path of its first module to the path callback. A failure
 * for a single process goes to the error callback and the walk continues. Failing to create the
 * process snapshot, or any exception escaping the loop, is rethrown wrapped, and the finally block
 * closes the snapshot handles.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace CalnoRix.API
{
    public static class apiProcessListSnapshot
    {
        #region DLLIMPORT

        /// <summary>
        /// Lets the marshaler return the snapshot handle as a SafeHandle that owns it. Both 0 and
        /// -1 count as invalid, so IsInvalid also catches the INVALID_HANDLE_VALUE failure return
        /// of CreateToolhelp32Snapshot.
        /// </summary>
        class SafeHandleSnapshot : SafeHandleZeroOrMinusOneIsInvalid
        {
            /// <summary>
            /// The private parameterless constructor is what the P/Invoke marshaler uses when it
            /// builds the instance for a returned handle; base(true) makes the instance release the
            /// handle itself.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private SafeHandleSnapshot() : base(true) { }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [System.Runtime.ConstrainedExecution.ReliabilityContract(
                System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState,
                System.Runtime.ConstrainedExecution.Cer.MayFail)]
            override protected bool ReleaseHandle()
            {
                // SafeHandle calls this once, when the handle is closed or finalized; returning
                // false reports a failed release.
                return CloseHandle(this.handle);
            }
        }

        /// <summary>
        /// Values for dwFlags of CreateToolhelp32Snapshot, combinable as bits; All is 0x1F =
        /// 0x1|0x2|0x4|0x8|0x10, the first five flags together.
        /// </summary>
        [Flags]
        enum SnapshotFlags : uint
        {
            HeapList = 0x00000001,
            Process = 0x00000002,
            Thread = 0x00000004,
            Module = 0x00000008,
            Module32 = 0x00000010,
            All = 0x0000001F,
            Inherit = 0x80000000
        }

        #region DLLIMPORT

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool CloseHandle(IntPtr hSnapshot);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern SafeHandleSnapshot CreateToolhelp32Snapshot(SnapshotFlags dwFlags, uint th32ProcessID);

        [DllImport("kernel32.dll")]
        static extern bool Module32First(SafeHandleSnapshot hSnapshot, ref MODULEENTRY32 lpme);

        [DllImport("kernel32.dll")]
        static extern bool Module32Next(SafeHandleSnapshot hSnapshot, ref MODULEENTRY32 lpme);

        [DllImport("kernel32.dll")]
        static extern bool Process32First(SafeHandleSnapshot hSnapshot, ref PROCESSENTRY32 lppe);

        [DllImport("kernel32.dll")]

        static extern bool Process32Next(SafeHandleSnapshot hSnapshot, ref PROCESSENTRY32 lppe);

        #endregion DLLIMPORT

        /// <summary>
        /// Mirrors the native ANSI MODULEENTRY32 field by field, so the order and the fixed string
        /// sizes (256 and 260 chars) must not change; dwSize must hold Marshal.SizeOf before
        /// Module32First is called.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MODULEENTRY32
        {
            public uint dwSize;
            public uint th32ModuleID;
            public uint th32ProcessID;
            public uint GlblcntUsage;
            public uint ProccntUsage;
            IntPtr modBaseAddr;
            public uint modBaseSize;
            IntPtr hModule;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string szModule;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szExePath;
        };

        /// <summary>
        /// Mirrors the native ANSI PROCESSENTRY32; as with the module entry, dwSize must be set
        /// before the first Process32First call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct PROCESSENTRY32
        {
            public uint dwSize;
            public uint cntUsage;
            public uint th32ProcessID;
            public IntPtr th32DefaultHeapID;
            public uint th32ModuleID;
            public uint cntThreads;
            public uint th32ParentProcessID;
            public int pcPriClassBase;
            public uint dwFlags;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szExeFile;
        };

        const short INVALID_HANDLE_VALUE = -1;

        #endregion DLLIMPORT

        #region PUBLIC_DELEGATE

        /// <summary>
        /// Callbacks are invoked synchronously on the thread calling ListProcs, in snapshot order.
        /// </summary>
        public delegate void dlgErrorFound(Exception exp);
        public delegate void dlgProcessFound(int iPID, string sName);
        public delegate void dlgProcessPathFound(int iPID, string sPath);

        #endregion PUBLIC_DELEGATE


        /// <summary>
        /// Each process in the snapshot yields one ProcessFoundDelegate call, then at most one
        /// ProcessPathFound call or an ErrorFound call. An exception thrown by any callback inside
        /// the loop is caught and sent to ErrorFound; if ErrorFound itself throws, the exception
        /// reaches the outer catch and ends the enumeration.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ListProcs(dlgProcessFound ProcessFoundDelegate, dlgProcessPathFound ProcessPathFound, dlgErrorFound ErrorFound)
        {
            SafeHandleSnapshot hSnapModule = null;
            SafeHandleSnapshot hSnapProc = null;

            try
            {
                #region LIST_PROCESSES

                {
                    PROCESSENTRY32 uProcEntry = new PROCESSENTRY32();
                    hSnapProc = CreateToolhelp32Snapshot(SnapshotFlags.All, 0);
                    if (!hSnapProc.IsInvalid)
                    {
                        // Process32First fails unless dwSize matches the structure size the
                        // marshaler uses.
                        uProcEntry.dwSize = (uint)Marshal.SizeOf(uProcEntry);
                        if (Process32First(hSnapProc, ref uProcEntry))
                        {
                            do
                            {
                                try
                                {
                                    // Convert.ToInt32 throws OverflowException for an ID above
                                    // int.MaxValue; the inner catch turns that into an ErrorFound
                                    // call for this process only.
                                    ProcessFoundDelegate(Convert.ToInt32(uProcEntry.th32ProcessID), uProcEntry.szExeFile);
                                    // A module snapshot for another process can fail, for example
                                    // when access is denied; that case reports the Win32 error
                                    // through ErrorFound and moves on to the next process.
                                    hSnapModule = CreateToolhelp32Snapshot(SnapshotFlags.Module, uProcEntry.th32ProcessID);
                                    if (!hSnapModule.IsInvalid)
                                    {
                                        MODULEENTRY32 uModEntry = new MODULEENTRY32();
                                        uModEntry.dwSize = (uint)Marshal.SizeOf(uModEntry);
                                        // The first entry of a module snapshot is the process's
                                        // executable image, so its szExePath serves as the process
                                        // path; if there is no entry, neither the path callback
                                        // nor the error callback runs.
                                        if (Module32First(hSnapModule, ref uModEntry))
                                        {
                                            ProcessPathFound(Convert.ToInt32(uProcEntry.th32ProcessID), uModEntry.szExePath);
                                        }
                                    }
                                    else
                                    {
                                        // couldn't get image path on this process
                                        // return error
                                        ErrorFound(new Exception("[ProcessListSnapshot] Error getting primary module path.", new Win32Exception(Marshal.GetLastWin32Error())));
                                    }
                                }
                                catch (Exception exp)
                                {
                                    ErrorFound(new Exception("[ProcessListSnapshot] Exception occurred getting image path for process " + uProcEntry.th32ProcessID.ToString(), exp));
                                }
                            }
                            while (Process32Next(hSnapProc, ref uProcEntry));
                        }
                    }
                    else
                    {
                        // unable to create process snapshot
                        throw new Exception("[ProcessListSnapshot] Error creating process snapshot.", new Win32Exception(Marshal.GetLastWin32Error()));
                    }
                }
                #endregion LIST_PROCESSES
            }
            catch (Exception exp)
            {
                // Also wraps the snapshot-creation exception thrown above, so callers find the
                // Win32 error two InnerException levels down.
                throw new Exception("[ProcessListSnapshot] Error enumerating processes.", exp);
            }
            finally
            {
                #region CLS_RESOURCES
                // Runs on success and on failure; SafeHandle.Close skips ReleaseHandle for an
                // invalid handle, so only valid snapshots reach CloseHandle.
                if (hSnapModule != null) hSnapModule.Close();
                if (hSnapProc != null) hSnapProc.Close();
                #endregion
            }
        }
    }
}
