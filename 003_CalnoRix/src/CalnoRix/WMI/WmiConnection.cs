using System;
using System.Management;

namespace CalnoRix.WMI
{
    /// <summary>
    /// Settings shared by install and change requests. Null properties are passed through as they
    /// are, so each caller decides which fields it sets.
    /// </summary>
    public class ServiceParamsBase
    {
        /// <summary>
        /// Service display name
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Service executable path
        /// </summary>
        public string PathName { get; set; }

        /// <summary>
        /// Service Type
        /// </summary>
        public ServiceType ServiceType { get; set; }

        /// <summary>
        /// Service error control
        /// </summary>
        public ServiceErrorControl ErrorControl { get; set; }

        /// <summary>
        /// Service start mode
        /// </summary>
        public ServiceStartMode StartMode { get; set; }

        /// <summary>
        /// Allow Service To Interact With Desktop
        /// </summary>
        public bool DesktopInteract { get; set; }

        /// <summary>
        /// Service account name
        /// </summary>
        public string StartName { get; set; }

        /// <summary>
        /// Service account password
        /// </summary>
        public string StartPassword { get; set; }

        /// <summary>
        /// Service group name
        /// </summary>
        public string LoadOrderGroup { get; set; }
    }

    /// <summary>
    /// Dependency lists here are single strings. ServiceInstallParams hides both with string
    /// arrays, so which one is seen depends on the static type of the reference.
    /// </summary>
    public class ChangeServiceParams : ServiceParamsBase
    {
        /// <summary>
        /// Service group-order dependencies
        /// </summary>
        public string LoadOrderGroupDependencies { get; set; }

        /// <summary>
        /// service Dependencies
        /// </summary>
        public string ServiceDependencies { get; set; }
    }

    public class ServiceInstallParams : ChangeServiceParams
    {
        /// <summary>
        /// Service Constructor
        /// </summary>
        public ServiceInstallParams()
        {
            // Install defaults: own-process service, errors ignored, manual start. Callers
            // override them after construction.
            ServiceType = ServiceType.OwnProcess;
            ErrorControl = ServiceErrorControl.Ignore;
            StartMode = ServiceStartMode.Manual;
        }

        /// <summary>
        /// Windows Service Uniquename
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// service group order dependencies array
        /// </summary>
        public new string[] LoadOrderGroupDependencies { get; set; }

        /// <summary>
        /// service dependencies array
        /// </summary>
        public new string[] ServiceDependencies { get; set; }
    }

    /// <summary>
    /// The serialization constructor below lets the exception cross AppDomain or remoting
    /// boundaries.
    /// </summary>
    [Serializable]
    /// <summary>
    /// Exception class used when a service operation fails
    /// </summary>
    public class ServiceException : Exception
    {
        int m_errorCode = 0;

        public ServiceException()
            : base()
        {
        }

        public ServiceException(string message)
            : base(message)
        {
        }

        public ServiceException(string message, Exception inner)
            : base(message, inner)
        {
        }

        public ServiceException(int errorCode)
            : base(WMI_ERR_to_STR(errorCode))
        {
            m_errorCode = errorCode;
        }

        protected ServiceException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Read-only. Only the constructor taking a return value sets it; otherwise it is 0.
        /// </summary>
        public int ErrorCode
        {
            get { return m_errorCode; }
        }

        /// <summary>
        /// Maps a Win32_Service method return value (0 to 24) to text, for example 2 gives "Access
        /// Denied". Any other value gives "Unspecified Error".
        /// </summary>
        private static string WMI_ERR_to_STR(int err)
        {
            string str = "Unspecified Error";

            switch (err)
            {
                case 0: str = "Success"; break;
                case 1: str = "Not Supported"; break;
                case 2: str = "Access Denied"; break;
                case 3: str = "Dependent Services Running"; break;
                case 4: str = "Invalid Service Control"; break;
                case 5: str = "Service Cannot Accept Control"; break;
                case 6: str = "Service Not Active"; break;
                case 7: str = "Service Request Timeout"; break;
                case 8: str = "Unknown Failure"; break;
                case 9: str = "Path Not Found"; break;
                case 10: str = "Service Already Stopped"; break;
                case 11: str = "Service Database Locked"; break;
                case 12: str = "Service Dependency Deleted"; break;
                case 13: str = "Service Dependency Failure"; break;
                case 14: str = "Service Disabled"; break;
                case 15: str = "Service Logon Failed"; break;
                case 16: str = "Service Marked For Deletion"; break;
                case 17: str = "Service No Thread"; break;
                case 18: str = "Status Circular Dependency"; break;
                case 19: str = "Status Duplicate Name"; break;
                case 20: str = "Status Invalid Name"; break;
                case 21: str = "Status Invalid Parameter"; break;
                case 22: str = "Status Invalid Service Account"; break;
                case 23: str = "Status Service Exists"; break;
                case 24: str = "Service Already Paused"; break;
            }
            return str;
        }
    }

    /// <summary>
    /// EventArgs for WMI connection event
    /// </summary>
    public class WmiConnectionEventArgs : EventArgs
    {
        /// <summary>
        /// Null until a handler or caller assigns the connection options.
        /// </summary>
        private ConnectionOptions m_Conn = null;

        public ConnectionOptions Connection
        {
            get { return m_Conn; }
            set { m_Conn = value; }
        }

    }


}
