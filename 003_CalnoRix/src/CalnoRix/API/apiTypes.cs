using System;
using System.Runtime.InteropServices;

namespace CalnoRix.API
{
    /// <summary>
    /// Return codes of the netapi32 functions (NET_API_STATUS).
    /// </summary>
    public enum enNET_API_STATUS : uint
    {
        NERR_Success = 0,
        ERROR_ACCESS_DENIED = 5,
        ERROR_NOT_ENOUGH_MEMORY = 8,
        ERROR_INVALID_PARAMETER = 87,
        ERROR_INVALID_NAME = 123,
        ERROR_INVALID_LEVEL = 124,
        ERROR_MORE_DATA = 234,
        ERROR_NO_BROWSER_SERVERS_FOUND = 6118,
        NERR_InvalidComputer = 2351,
        NERR_DCNotFound = 2453
    }

    /// <summary>
    /// STARTUPINFO for CreateProcessWithLogonW.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct StartUpInfo
    {
        public int cb;
        public string lpReserved;
        public string lpDesktop;
        public string lpTitle;
        public uint dwX;
        public uint dwY;
        public uint dwXSize;
        public uint dwYSize;
        public uint dwXCountChars;
        public uint dwYCountChars;
        public uint dwFillAttribute;
        public uint dwFlags;
        public short wShowWindow;
        public short cbReserved2;
        public IntPtr lpReserved2;
        public IntPtr hStdInput;
        public IntPtr hStdOutput;
        public IntPtr hStdError;
    }

    /// <summary>
    /// PROCESS_INFORMATION filled by CreateProcessWithLogonW; the caller closes both handles.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ProcessInformation
    {
        public IntPtr hProcess;
        public IntPtr hThread;
        public int dwProcessId;
        public int dwThreadId;
    }

    public static class apiHelperFunctions
    {
        /// <summary>
        /// Writes the text to the debugger output (kernel32 OutputDebugString); where kernel32 is
        /// absent it goes to the trace listeners.
        /// </summary>
        public static void OutputDebugString(string sMessage)
        {
            try
            {
                OutputDebugStringW(sMessage);
            }
            catch (Exception)
            {
                System.Diagnostics.Trace.WriteLine(sMessage);
            }
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, EntryPoint = "OutputDebugStringW")]
        private static extern void OutputDebugStringW(string lpOutputString);
    }
}
