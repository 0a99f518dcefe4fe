/*
 * Wraps one WMI service instance held as a ManagementObject, copying its properties into typed
 * fields on construction and on each Refresh. The public properties read and write only these
 * cached copies. CommitChanged sends a subset of them back through the WMI "Change" method, so
 * callers set properties first and commit before any Refresh, which would overwrite unsaved edits.
 * The control methods Start, Stop, Pause, Resume, ChangeStartMode and Uninstall all go through
 * InvokeMethod, which turns any non-zero WMI ReturnValue into a ServiceException. A logon password
 * is held only between ChangeLogOn and the CommitChanged it triggers.
 */
using System;
using System.Management;
using System.Threading;

namespace CalnoRix.WMI
{
    public partial class WmiService
{
        /// <summary>
        /// Captured once at construction from the object's path; Refresh does not update it.
        /// </summary>
        private string _path;
        /// <summary>
        /// The live WMI object that Refresh reads from, that every method call and parameter lookup
        /// goes through, and that the finalizer disposes.
        /// </summary>
        private ManagementObject _managementObject;
        /// <summary>
        /// Not loaded by Hydrate, so it is null until ChangeLogOn sets it; CommitChanged sends it
        /// and then clears it back to null.
        /// </summary>
        private string _startPassword;
        /// <summary>
        /// This and the fields below are cached copies filled by Hydrate; only the ones
        /// CommitChanged sends are ever written back to WMI.
        /// </summary>
        private bool _acceptPause;
        private System.Boolean _acceptStop;
        private System.String _caption;
        private System.UInt32 _checkPoint;
        private System.String _description;
        private System.String _displayName;
        private ServiceErrorControl _errorControl;
        private System.UInt32 _exitCode;
        private System.DateTime _installDate;
        private System.String _name;
        private System.String _pathName;
        private System.UInt32 _processId;
        private System.UInt32 _serviceSpecificExitCode;
        private ServiceType _serviceType;
        private ServiceStartMode _startMode;
        private System.String _startName;
        private System.String _state;
        private System.String _status;
        private System.String _systemName;
        private System.UInt32 _tagId;
        private System.UInt32 _waitHint;
        private bool _started;
        private bool _interactive;

        [System.Diagnostics.DebuggerNonUserCode()]
        public WmiService(ManagementObject oManagementObject)
        {
            // Reading Path first means a null argument fails here, before any field is stored.
            _path = oManagementObject.Path.ToString();
            _managementObject = oManagementObject;
            // Loads every field at once so the properties hold real values right after
            // construction; a conversion failure in Hydrate propagates out of the constructor.
            Hydrate(oManagementObject);

        }

        [System.Diagnostics.DebuggerNonUserCode()]
        ~WmiService()
        {
            // Releases the WMI object when the wrapper is collected; the null check covers a
            // constructor that threw before the field was set.
            if (_managementObject != null)
                _managementObject.Dispose();
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private void Hydrate(ManagementObject e)
        {
            // Null WMI values become false, 0, an empty string or DateTime.MinValue through these
            // Convert calls, so a missing property cannot be told apart from a real default.
            _acceptPause = System.Convert.ToBoolean(e.Properties[NATIVE_ACCEPT_PAUSE].Value);
            _acceptStop = System.Convert.ToBoolean(e.Properties[NATIVE_ACCEPT_STOP].Value);
            _started = Convert.ToBoolean(e.Properties[NATIVE_STARTED].Value);
            _interactive = Convert.ToBoolean(e.Properties[NATIVE_INTERACTIVE].Value);
            _caption = System.Convert.ToString(e.Properties[NATIVE_CAPTION].Value);
            _description = System.Convert.ToString(e.Properties[NATIVE_DESCRIPTION].Value);
            _displayName = System.Convert.ToString(e.Properties[NATIVE_DISPLAY_NAME].Value);
            // Enum-typed fields are read as text first and mapped by the converters below; a null
            // value arrives there as an empty string, not null.
            string sErrorControl = System.Convert.ToString(e.Properties[NATIVE_ERROR_CONTROL].Value);
            // An empty or unrecognised error-control text maps to ServiceErrorControl.Unknown.
            _errorControl = ConvertFromString2ServiceErrorControl(sErrorControl);
            _name = System.Convert.ToString(e.Properties[NATIVE_NAME].Value);
            _pathName = System.Convert.ToString(e.Properties[NATIVE_PATH_NAME].Value);
            string sServiceType = System.Convert.ToString(e.Properties[NATIVE_SERVICE_TYPE].Value);
            // An empty or unrecognised service type maps to OwnProcess.
            _serviceType = ConvertFromString2ServiceType(sServiceType);
            string sStartMode = System.Convert.ToString(e.Properties[NATIVE_START_MODE].Value);
            // An empty or unrecognised start mode maps to Disabled.
            _startMode = ConvertFromString2ServiceStartMode(sStartMode);
            _startName = System.Convert.ToString(e.Properties[NATIVE_START_NAME].Value);
            _state = System.Convert.ToString(e.Properties[NATIVE_STATE].Value);
            _status = System.Convert.ToString(e.Properties[NATIVE_STATUS].Value);
            _systemName = System.Convert.ToString(e.Properties[NATIVE_SYSTEM_NAME].Value);
            _installDate = System.Convert.ToDateTime(e.Properties[NATIVE_INSTALL_DATE].Value);
            _checkPoint = System.Convert.ToUInt32(e.Properties[NATIVE_CHECK_POINT].Value);
            _exitCode = System.Convert.ToUInt32(e.Properties[NATIVE_EXIT_CODE].Value);
            _processId = System.Convert.ToUInt32(e.Properties[NATIVE_PROCESS_ID].Value);
            _serviceSpecificExitCode = System.Convert.ToUInt32(e.Properties[NATIVE_SERVICE_SPECIFIC_EXIT_CODE].Value);
            _tagId = System.Convert.ToUInt32(e.Properties[NATIVE_TAG_ID].Value);
            _waitHint= System.Convert.ToUInt32(e.Properties[NATIVE_WAIT_HINT].Value);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private ServiceStartMode ConvertFromString2ServiceStartMode(string eValue)
        {
            // Lower-casing makes the match case-insensitive, e.g. "Auto" becomes "auto" and maps
            // to Automatic; "auto" and "automatic" both give Automatic.
            switch (eValue.ToLower())
            {
                case "boot":
                    return ServiceStartMode.Boot;
                case "system":
                    return ServiceStartMode.System;
                case "auto":
                    return ServiceStartMode.Automatic;
                case "automatic":
                    return ServiceStartMode.Automatic;
                case "manual":
                    return ServiceStartMode.Manual;
                case "disabled":
                    return ServiceStartMode.Disabled;
                default:
                    // Any other text, including the empty string Hydrate produces for a null
                    // value, is reported as Disabled, so an unknown mode looks the same as a
                    // disabled one.
                    return ServiceStartMode.Disabled;
            }
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private ServiceType ConvertFromString2ServiceType(string eValue)
        {
            // Case-insensitive match on the spaced names, e.g. "Own Process" becomes "own process"
            // and maps to OwnProcess.
            switch (eValue.ToLower())
            {
                case "kernel driver":
                    return ServiceType.KernelDriver;
                case "file system driver":
                    return ServiceType.FileSystemDriver;
                case "adapter":
                    return ServiceType.Adapter;
                case "recognizer driver":
                    return ServiceType.RecognizerDriver;
                case "own process":
                    return ServiceType.OwnProcess;
                case "share process":
                    return ServiceType.ShareProcess;
                case "interactive":
                    return ServiceType.Interactive;

            }
            // Reached for unmatched or empty text, so an unknown type is indistinguishable from a
            // real OwnProcess service.
            return ServiceType.OwnProcess;
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private ServiceErrorControl ConvertFromString2ServiceErrorControl(string eValue)
        {
            // Case-insensitive match; e.g. "Normal" maps to ServiceErrorControl.Normal.
            switch (eValue.ToLower())
            {
                case "ignore":
                    return ServiceErrorControl.Ignore;
                case "normal":
                    return ServiceErrorControl.Normal;
                case "severe":
                    return ServiceErrorControl.Severe;
                case "critical":
                    return ServiceErrorControl.Critical;
            }
            // Unlike the other two converters, unmatched text gets its own Unknown value.
            return ServiceErrorControl.Unknown;
        }

        /// <summary>
        /// Like every property here, the setter changes only the cached field; this one is never
        /// sent by CommitChanged, so the next Refresh restores the WMI value.
        /// </summary>
        public bool AcceptPause
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _acceptPause;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _acceptPause = value;
            }
        }

        public bool AcceptStop
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _acceptStop;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _acceptStop = value;
            }
        }

        /// <summary>
        /// Display-only value; CommitChanged does not send it, so a local change lasts only until
        /// the next Refresh.
        /// </summary>
        public System.String Caption
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _caption;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _caption = value;
            }
        }

        public System.UInt32 CheckPoint
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _checkPoint;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _checkPoint = value;
            }
        }

        public System.String Description
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _description;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _description = value;
            }
        }

        /// <summary>
        /// Sent by CommitChanged as the Change method's DisplayName parameter.
        /// </summary>
        public System.String DisplayName
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _displayName;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _displayName = value;
            }
        }

        /// <summary>
        /// Sent by CommitChanged as the enum's integer value rather than its name.
        /// </summary>
        public ServiceErrorControl ErrorControl
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _errorControl;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _errorControl = value;
            }
        }

        public System.UInt32 ExitCode
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _exitCode;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _exitCode = value;
            }
        }

        public System.DateTime InstallDate
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _installDate;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _installDate = value;
            }
        }

        public System.String Name
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _name;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Sent by CommitChanged as PathName.
        /// </summary>
        public System.String PathName
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _pathName;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _pathName = value;
            }
        }

        public System.UInt32 ProcessId
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _processId;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _processId = value;
            }
        }

        public System.UInt32 ServiceSpecificExitCode
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _serviceSpecificExitCode;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _serviceSpecificExitCode = value;
            }
        }

        /// <summary>
        /// Sent by CommitChanged as the enum's integer value.
        /// </summary>
        public ServiceType ServiceType
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _serviceType;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _serviceType = value;
            }
        }

        /// <summary>
        /// Sent by CommitChanged as the enum member's name, e.g. Automatic becomes "Automatic",
        /// unlike ServiceType and ErrorControl, which go as integers.
        /// </summary>
        public ServiceStartMode StartMode
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _startMode;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _startMode = value;
            }
        }

        /// <summary>
        /// Sent by CommitChanged together with the pending password; ChangeLogOn sets it and
        /// compares it with "localsystem".
        /// </summary>
        public System.String StartName
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _startName;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _startName = value;
            }
        }

        /// <summary>
        /// WaitForServiceToStop polls this cached text for the exact, case-sensitive value
        /// "Stopped".
        /// </summary>
        public System.String State
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _state;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _state = value;
            }
        }

        public System.String Status
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _status;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _status = value;
            }
        }

        public System.String SystemName
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _systemName;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _systemName = value;
            }
        }

        public System.UInt32 TagId
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _tagId;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _tagId = value;
            }
        }

        public System.UInt32 WaitHint
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _waitHint;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _waitHint = value;
            }
        }

        /// <summary>
        /// Start and Stop call Refresh before reading this, so a locally set value never decides
        /// whether they act.
        /// </summary>
        public bool Started
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _started;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _started = value;
            }
        }

        /// <summary>
        /// Sent by CommitChanged as DesktopInteract; ChangeLogOn forces it to false for any account
        /// other than LocalSystem.
        /// </summary>
        public bool Interactive
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _interactive;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _interactive = value;
            }
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        public void CommitChanged()
        {
            // Change takes every setting at once, so all the cached values below are sent, changed
            // or not.
            System.Management.ManagementBaseObject inParams = _managementObject.GetMethodParameters("Change");
            try
            {                
                inParams.Properties["DisplayName"].Value = DisplayName;
                inParams.Properties["PathName"].Value = PathName;
                inParams.Properties["ServiceType"].Value = (int)ServiceType;
                inParams.Properties["ErrorControl"].Value = (int)ErrorControl;
                inParams.Properties["StartMode"].Value = StartMode.ToString();
                inParams.Properties["StartName"].Value = StartName;
                inParams.Properties["StartPassword"].Value = _startPassword;
                inParams.Properties["DesktopInteract"].Value = Interactive;
                // Cleared before the call so the password is not kept even if InvokeMethod throws.
                _startPassword = null;
                // The cached fields are not reloaded afterwards; they keep the values just sent
                // until the next Refresh.
                this.InvokeMethod("Change", inParams);
            }
            finally
            {
                if ((inParams != null))
                {
                    inParams.Dispose();
                }
            }
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        public void Uninstall()
        {
            // Stop refreshes and does nothing if the service is not started.
            this.Stop();
            // Waits up to 5000 ms and returns without error on timeout; Delete is then attempted
            // whether or not the state reached "Stopped".
            this.WaitForServiceToStop(5000);
            this.InvokeMethod("Delete");
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        public void Refresh()
        {
            // Get re-reads the object from WMI, and Hydrate then overwrites every cached field,
            // discarding property edits not yet committed; _startPassword is left untouched.
            _managementObject.Get();
            Hydrate(_managementObject);
        }

        /// <summary>
        /// Start the service
        /// </summary>
        public void Start()
        {
            // Refreshes first so Started reflects the current state rather than the state at
            // construction or the last read.
            Refresh();
            if (Started)
                return;

            try
            {
                this.InvokeMethod("StartService");
            }
            catch (ServiceException ex)
            {
                // ServiceAlreadyRunning can still arrive if the service was started between the
                // Refresh and the call; it is ignored, and every other code is rethrown.
                if (ex.ErrorCode != ServiceExceptionCode.ServiceAlreadyRunning)
                    throw ex;
            }
        }

        /// <summary>
        /// Stop the the service
        /// </summary>
        public void Stop()
        {
            // Refreshes so the early return below uses current state.
            Refresh();
            if (!Started)
            {
                //Service has already been stopped
                return;
            }
            // Callers that need the service actually stopped must poll afterwards, as Uninstall
            // does with WaitForServiceToStop.
            this.InvokeMethod("StopService");
        }

        /// <summary>
        /// Pause a service
        /// </summary>
        public void Pause()
        {
            // Unlike Start and Stop, there is no Refresh or state check here; any non-zero WMI
            // return code surfaces as a ServiceException.
            this.InvokeMethod("PauseService");
        }

        /// <summary>
        /// Wake a service from pause state
        /// </summary>
        public void Resume()
        {
            // Same as Pause: no state check, and failures arrive as ServiceException.
            this.InvokeMethod("ResumeService");
        }

        /// <summary>
        /// Change the start mode of the service
        /// </summary>
        /// <param name="startMode">Change the start mode of the service</param>
        public void ChangeStartMode(ServiceStartMode startMode)
        {
            System.Management.ManagementBaseObject inParams = _managementObject.GetMethodParameters("ChangeStartMode");
            try
            {
                // Sent as the enum name, matching CommitChanged; the cached StartMode is not
                // updated until the next Refresh.
                inParams.Properties["StartMode"].Value = startMode.ToString();
                this.InvokeMethod("ChangeStartMode", inParams);                
            }
            finally
            {
                if ((inParams != null))
                {
                    inParams.Dispose();
                }
            }
        }

        /// <summary>
        /// Change the account under which to run the service
        /// </summary>
        /// <param name="ServiceAccount">The account to run the service under (default if not specified)</param>
        /// <param name="Password">The password for the account (blank if not specified)</param>
        public void ChangeLogOn(string ServiceAccount, string Password)
        {
            // Stored for CommitChanged, which sends and then clears it.
            _startPassword = Password;
            // A null or empty account falls back to LocalSystem.
            if (String.IsNullOrEmpty(ServiceAccount))
                ServiceAccount = "LocalSystem";

            this.StartName = ServiceAccount;

            // Case-insensitive, so "LOCALSYSTEM" also matches; LocalSystem gets an empty password
            // and keeps its current Interactive value, while any other account has desktop
            // interaction turned off.
            if (string.Compare(this.StartName, "localsystem", true) == 0)
                _startPassword = string.Empty;
            else
                Interactive = false;
            
            // Commits every cached setting, so other uncommitted property edits are sent along
            // with the new logon.
            CommitChanged();         
        }

        /// <summary>
        /// Change the account under which to run the service
        /// </summary>
        /// <param name="ServiceAccount">The account to run the service under (default if not specified)</param>
        /// <param name="Password">The password for the account (blank if not specified)</param>
        /// <param name="InteractWithDesktop">True if the service is to interact with the users desktop, otherwise false</param>
        public void ChangeLogOn(string ServiceAccount, string Password, bool InteractWithDesktop)
        {
            // The requested value survives only for LocalSystem; e.g. (".\svcuser", "pw", true)
            // ends with Interactive false because the branch below overrides it.
            Interactive = InteractWithDesktop;
            _startPassword = Password;
            if (String.IsNullOrEmpty(ServiceAccount))
                ServiceAccount = "LocalSystem";

            this.StartName = ServiceAccount;

            if (string.Compare(this.StartName, "localsystem", true) == 0)
                _startPassword = string.Empty;
            else
                Interactive = false;

            CommitChanged();
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private void InvokeMethod(string methodName, ManagementBaseObject inParams)
        {
            ManagementBaseObject outParams;
            Int32 returnValue;
            // No invoke options are passed; the result object carries the method's ReturnValue.
            outParams = _managementObject.InvokeMethod(methodName, inParams, null);
            try
            {
                // Zero means success; any other number is wrapped in a ServiceException. A null
                // ReturnValue converts to 0 and is therefore treated as success.
                returnValue = Convert.ToInt32(outParams.Properties["ReturnValue"].Value);
                if (returnValue != 0)
                    throw new ServiceException(returnValue);
            }
            finally
            {
                if ((outParams != null))
                {
                    outParams.Dispose();
                }
            }
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private void InvokeMethod(string methodName)
        {
            // Fetches the parameter object even for methods without inputs so both overloads share
            // one call path; the finally block tolerates a null result.
            System.Management.ManagementBaseObject inParams = _managementObject.GetMethodParameters(methodName);
            try
            {
                InvokeMethod(methodName, inParams);
            }
            finally
            {
                if ((inParams != null))
                {
                    inParams.Dispose();
                }
            }
        }
        /// <summary>
        /// Wait for service to stop
        /// </summary>
        /// <param name="Timeout">Timeout</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void WaitForServiceToStop(TimeSpan Timeout)
        {
            // Wait for the service to stop
            DateTime Deadline = DateTime.Now.Add(Timeout);
            // The first test reads the cached State before any Refresh, then each pass refreshes
            // and sleeps 100 ms, so a 5000 ms timeout gives about 50 polls; on timeout it returns
            // silently and the caller must check State.
            while ((this.State != "Stopped")&& Deadline > DateTime.Now)
            {
                Refresh();
                Thread.Sleep(100);
            }
        }
        /// <summary>
        /// Wait for Service to Stop (milli seconds)
        /// </summary>
        /// <param name="TimeoutMillisec">Timeout</param>
        public void WaitForServiceToStop(int TimeoutMillisec)
        {
            // Converts milliseconds to a TimeSpan, e.g. 5000 becomes 5 seconds.
            this.WaitForServiceToStop(TimeSpan.FromMilliseconds(TimeoutMillisec));
        }
    }
}
