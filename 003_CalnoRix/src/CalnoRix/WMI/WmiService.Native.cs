namespace CalnoRix.WMI
{
    public partial class WmiService
    {
        #region Win32_Service property names

        private const string NATIVE_ACCEPT_PAUSE = "AcceptPause";
        private const string NATIVE_ACCEPT_STOP = "AcceptStop";
        private const string NATIVE_CAPTION = "Caption";
        private const string NATIVE_CHECK_POINT = "CheckPoint";
        private const string NATIVE_DESCRIPTION = "Description";
        private const string NATIVE_DISPLAY_NAME = "DisplayName";
        private const string NATIVE_ERROR_CONTROL = "ErrorControl";
        private const string NATIVE_EXIT_CODE = "ExitCode";
        private const string NATIVE_INSTALL_DATE = "InstallDate";
        private const string NATIVE_INTERACTIVE = "DesktopInteract";
        private const string NATIVE_NAME = "Name";
        private const string NATIVE_PATH_NAME = "PathName";
        private const string NATIVE_PROCESS_ID = "ProcessId";
        private const string NATIVE_SERVICE_SPECIFIC_EXIT_CODE = "ServiceSpecificExitCode";
        private const string NATIVE_SERVICE_TYPE = "ServiceType";
        private const string NATIVE_START_MODE = "StartMode";
        private const string NATIVE_START_NAME = "StartName";
        private const string NATIVE_STARTED = "Started";
        private const string NATIVE_STATE = "State";
        private const string NATIVE_STATUS = "Status";
        private const string NATIVE_SYSTEM_NAME = "SystemName";
        private const string NATIVE_TAG_ID = "TagId";
        private const string NATIVE_WAIT_HINT = "WaitHint";

        #endregion
    }

    /// <summary>
    /// Win32_Service service types (the Create method's ServiceType bits).
    /// </summary>
    public enum ServiceType
    {
        KernelDriver = 1,
        FileSystemDriver = 2,
        Adapter = 4,
        RecognizerDriver = 8,
        OwnProcess = 16,
        ShareProcess = 32,
        Interactive = 256
    }

    /// <summary>
    /// Win32_Service start modes; the names are the strings the Create and Change methods take.
    /// </summary>
    public enum ServiceStartMode
    {
        Boot = 0,
        System = 1,
        Automatic = 2,
        Manual = 3,
        Disabled = 4
    }

    /// <summary>
    /// Win32_Service error control; Unknown is read when WMI reports another value.
    /// </summary>
    public enum ServiceErrorControl
    {
        Ignore = 0,
        Normal = 1,
        Severe = 2,
        Critical = 3,
        Unknown = 4
    }

    /// <summary>
    /// Return values of the Win32_Service methods, as carried by ServiceException.ErrorCode.
    /// </summary>
    public static class ServiceExceptionCode
    {
        public const int ServiceAlreadyRunning = 10;
    }
}
