using System;

namespace CalnoRix.WTS
{
    /// <summary>
    /// WTS_INFO_CLASS: what WTSQuerySessionInformation returns.
    /// </summary>
    public enum WTS_INFO_CLASS
    {
        WTSInitialProgram = 0,
        WTSApplicationName = 1,
        WTSWorkingDirectory = 2,
        WTSOEMId = 3,
        WTSSessionId = 4,
        WTSUserName = 5,
        WTSWinStationName = 6,
        WTSDomainName = 7,
        WTSConnectState = 8,
        WTSClientBuildNumber = 9,
        WTSClientName = 10,
        WTSClientDirectory = 11,
        WTSClientProductId = 12,
        WTSClientHardwareId = 13,
        WTSClientAddress = 14,
        WTSClientDisplay = 15,
        WTSClientProtocolType = 16
    }

    /// <summary>
    /// The information classes of WinStationQueryInformationW (winsta.dll).
    /// </summary>
    public enum EnStationInformationClass
    {
        WinStationInformation = 8
    }

    /// <summary>
    /// The session times read by WinStationQueryInformationW, in local time.
    /// </summary>
    public struct WinstaInfo
    {
        public int SessionId;
        public DateTime ConnectTime;
        public DateTime DisconnectTime;
        public DateTime LastInputTime;
        public DateTime LoginTime;
        public DateTime CurrentTime;
    }

    /// <summary>
    /// The MB_* style bits of the message box WTSSendMessage shows.
    /// </summary>
    [Flags]
    public enum eMessageBoxFlags
    {
        MB_OK = 0x00000000,
        MB_OKCANCEL = 0x00000001,
        MB_ABORTRETRYIGNORE = 0x00000002,
        MB_YESNOCANCEL = 0x00000003,
        MB_YESNO = 0x00000004,
        MB_RETRYCANCEL = 0x00000005,
        MB_ICONERROR = 0x00000010,
        MB_ICONQUESTION = 0x00000020,
        MB_ICONWARNING = 0x00000030,
        MB_ICONINFORMATION = 0x00000040,
        MB_DEFBUTTON2 = 0x00000100,
        MB_DEFBUTTON3 = 0x00000200,
        MB_SETFOREGROUND = 0x00010000,
        MB_TOPMOST = 0x00040000
    }
}
