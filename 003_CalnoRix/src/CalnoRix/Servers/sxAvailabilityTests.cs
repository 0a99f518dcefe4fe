using System;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using CalnoRix.General;

namespace CalnoRix.Servers
{
    /// <summary>
    /// WMI_Connection Availability Tests
    /// </summary>
    public class sxAvailabilityTests // WMI_Connection Availability Tests
    {
        public event CalnoRix.Servers.dlgAdjestWMIConnection evntBeforeWMIConnection; // Specifies ConnectionOptions for the WMI Connection

        /// <summary>
        /// Per-test state shared between the caller and the worker method; the worker writes
        /// bSuccess and sError, then sets the event so a waiting caller can read them.
        /// </summary>
        private class RemoteObjects
        {
            public Boolean bSuccess = false;
            public string sError;
            public string sRemoteMachine;
            public ManualResetEvent oManualResetEvent;
            public TimeSpan oTimeout;

            public sxAvailabilityTestResult Convert2sxAvailabilityTestResult()
            {
                sxAvailabilityTestResult oResult = new sxAvailabilityTestResult();
                oResult.bSuccess = bSuccess;
                oResult.sErrorDescription = sError;
                return oResult;
            }

            public RemoteObjects(string sRemoteMachine) // Constructor
            {
                this.sRemoteMachine = sRemoteMachine;
                oManualResetEvent = new ManualResetEvent(false);
            }
        }
        #region Network
        #region RPC
        /// <summary>
        /// Runs on its own thread so that a share lookup on an unreachable host can be abandoned by
        /// the caller after the timeout.
        /// </summary>
        private void RPC_Thread(object oInput) // The method which will be run using Thread
        {
            //If the Thread have been started with a wrong object type
            if (!(oInput is RemoteObjects)) { return; }

            RemoteObjects oInputObj = (RemoteObjects)oInput;
            
            try
            {
                // Directory.Exists returns false instead of throwing for most access and network
                // failures, so a false here usually has no exception text to report.
                oInputObj.bSuccess = Directory.Exists("\\\\" + oInputObj.sRemoteMachine + "\\admin$");
            }
            catch (Exception ex)
            {
                oInputObj.bSuccess = false;
                oInputObj.sError = sxDebug.GetRecursiveException(ex);
            }
            finally
            {
                // Runs in finally so both the false result and a caught exception get the RPC
                // prefix; sError keeps any exception detail after " - Details: ".
                if (!oInputObj.bSuccess) // Explain what is wrong
                {
                    oInputObj.sError = string.Format("Remote Procedure Call (RPC) failed{0}", string.IsNullOrEmpty(oInputObj.sError) ? "" : " - Details: " + oInputObj.sError);
                }
                // Must always be set, or RPC would wait for the full timeout even after the worker
                // has finished.
                oInputObj.oManualResetEvent.Set();
            }  
        }
        /// <summary>
        /// Test whether a machine is available based on the test connecting to its share "\\RemoteMachineName\admin$"
        /// </summary>
        public sxAvailabilityTestResult RPC(string sRemoteMachine, TimeSpan oTimeout)
        {
            RemoteObjects oRemoteObjects = new RemoteObjects(sRemoteMachine);
            
            // Start worker thread (non-blocking)
            Thread workerThread = new Thread(new ParameterizedThreadStart(RPC_Thread));
            // The worker is a foreground thread, so if it is still blocked when the timeout
            // expires it keeps the process alive until the share lookup returns.
            workerThread.Start(oRemoteObjects);

            // Blocking wait until worker thread finishes or the timeout being expired
            bool bSuccess = oRemoteObjects.oManualResetEvent.WaitOne(oTimeout, false);

            // The WaitOne result is not used; after a timeout this reads whatever the worker has
            // written so far, normally bSuccess false with no error text.
            return oRemoteObjects.Convert2sxAvailabilityTestResult();
        }
        #endregion RPC

        #region WMI
        /// <summary>
        /// Despite the name, WMI calls this synchronously on the caller's thread; the query timeout
        /// in Options is the only bound on how long it takes.
        /// </summary>
        private void WMI_Thread(object oInput) // The method which will be run using Thread
        {
            //If the Thread have been started with a wrong object type
            if (!(oInput is RemoteObjects)) { return; }

            RemoteObjects oInputObj = (RemoteObjects)oInput;

            try
            {
                string sRemoteMachine = oInputObj.sRemoteMachine;

                // Any row from Win32_ComputerSystem proves that the WMI service answered the
                // query.
                ManagementObjectSearcher oWMIObject = new ManagementObjectSearcher("Select Name, PartOfDomain from Win32_ComputerSystem");
                try
                {
                    ConnectionOptions oWMIConnectionOptions = new ConnectionOptions();
                    oWMIConnectionOptions.Authentication = AuthenticationLevel.PacketPrivacy; //Packet-level where the caller's identity is encrypted.
                    oWMIConnectionOptions.Impersonation = ImpersonationLevel.Impersonate; // The Impersonate access to the locally available resources. This value is useful during calls to processes such as CreateInstanceEnum that only invoke methods within a scope.
                    // Handlers run after the defaults are set, so they can override
                    // authentication, impersonation or credentials before the scope is built.
                    if (evntBeforeWMIConnection != null) // If user wants to adjust the Connection options
                    {
                        evntBeforeWMIConnection(oWMIConnectionOptions);
                    }

                    string sAddressOfMachine2Connect = @"root\CIMV2";
                    // Null, empty or "." keep the bare namespace, which connects to the local
                    // machine; any other name becomes \\name\root\CIMV2.
                    if (!string.IsNullOrEmpty(sRemoteMachine) && (sRemoteMachine != "."))
                    {
                        sAddressOfMachine2Connect = @"\\" + sRemoteMachine + @"\" + sAddressOfMachine2Connect;
                    }
                    ManagementScope oWMIManagementScope4WMIConnection = new ManagementScope(sAddressOfMachine2Connect, oWMIConnectionOptions);

                    oWMIObject.Scope = oWMIManagementScope4WMIConnection;
                    // ReturnImmediately false makes Get wait for the full result, so Count below
                    // is the real row count.
                    oWMIObject.Options.ReturnImmediately = false; // Whether to return immediately - do not grab complex infromation in the first place
                    // TimeSpan.Zero from the default RemoteObjects would be passed through as is;
                    // WMI sets oTimeout before calling in here.
                    oWMIObject.Options.Timeout = oInputObj.oTimeout; // To not wait a huge time to get a response from the machine

                    ManagementObjectCollection oManagementObjects = oWMIObject.Get();
                    // An empty collection counts as failure but leaves sError null.
                    oInputObj.bSuccess = oManagementObjects.Count > 0;
                }
                finally
                {
                    if (oWMIObject != null) { oWMIObject.Dispose(); }
                }
            }
            catch (Exception ex)
            {
                oInputObj.bSuccess = false;
                oInputObj.sError = sxDebug.GetRecursiveException(ex);
            }
            finally
            {
                oInputObj.oManualResetEvent.Set();
            }
        }
        /// <summary>
        /// Test whether a machine is available based on the test connecting to its WMI Service
        /// </summary>
        public sxAvailabilityTestResult WMI(string sRemoteMachine, TimeSpan oTimeout)
        {
            RemoteObjects oRemoteObjects = new RemoteObjects(sRemoteMachine);
            oRemoteObjects.oTimeout = oTimeout;
            WMI_Thread(oRemoteObjects);
            return oRemoteObjects.Convert2sxAvailabilityTestResult();
        }
        #endregion WMI

        #region Ping
        /// <summary>
        /// Called synchronously by Ping; Ping.Send with only a host uses its default timeout, so no
        /// TimeSpan applies here.
        /// </summary>
        private void Ping_Thread(object oInput)
        {
            //If the Thread have been started with a wrong object type
            if (!(oInput is RemoteObjects)) { return; }

            RemoteObjects oInputObj = (RemoteObjects)oInput;

            try
            {
                Ping pingSender = new Ping();

                PingReply pingReply = pingSender.Send(oInputObj.sRemoteMachine); // Send actual Ping

                if (pingReply.Status != IPStatus.Success) // If it was not successful
                {
                    // The opening quote is never closed. A status such as TimedOut becomes "TIMED
                    // OUT".
                    oInputObj.sError = "Operation failed with '" + sxFormatString.AddSpaceBeforeCapital(pingReply.Status.ToString()).ToUpper();
                    // The finally block still sets the event before this return completes.
                    return; // Dont forger Finally
                }

                oInputObj.bSuccess = true;
            }
            catch (Exception ex)
            {
                // bSuccess stays false because it is only set to true after a successful reply.
                oInputObj.sError = sxDebug.GetRecursiveException(ex);
            }
            finally
            {
                oInputObj.oManualResetEvent.Set();
            }
        }
        /// <summary>
        /// Test whether a machine is available based on the sending Ping operation
        /// </summary>
        public sxAvailabilityTestResult Ping(string sRemoteMachine)
        {
            RemoteObjects oRemoteObjects = new RemoteObjects(sRemoteMachine);
            Ping_Thread(oRemoteObjects);
            return oRemoteObjects.Convert2sxAvailabilityTestResult();
        }
        #endregion TTL
        #endregion Network
    }
    
    /// <summary>
    /// Result of an Availability Test
    /// </summary>
    public class sxAvailabilityTestResult
    {
        #region Attributes
        internal bool bSuccess;
        internal string sErrorDescription;
        #endregion Attributes

        /// <summary>
        /// Internal so that only the tests in this assembly create results.
        /// </summary>
        internal sxAvailabilityTestResult()
        {
        }

        #region Properties
        /// <summary>
        /// Return whether the test was successful or not
        /// </summary>
        public bool Success { get { return bSuccess; } }
        /// <summary>
        /// If something was wrong (Success = False) this property returns the reason of it
        /// </summary>
        public string ErrorDescription { get { return sErrorDescription; } }
        #endregion Properties
    }
}
