/*
 * Finds, installs and removes Windows services on a local or remote machine through WMI's
 * Win32_Service class. GetService and InstallService each build a new connection with
 * packet-privacy authentication and impersonation. Before connecting, they raise BeforeWmiConnect
 * so subscribers can adjust the ConnectionOptions. GetService binds to one service instance and
 * wraps it in WmiService, or returns null when WMI reports it not found. InstallService fills the
 * parameters of the class's Create method from a ServiceInstallParams object. UninstallService
 * looks the service up through GetService and hands removal to WmiService.
 */
using System;
using System.Management;

namespace CalnoRix.WMI
{
    public class WmiServiceCollection
    {
        #region Event: BeforeWmiConnect

        public event EventHandler<WmiConnectionEventArgs> BeforeWmiConnect;

        /// <summary>
        /// Handlers get the same ConnectionOptions instance that the caller then passes to
        /// ManagementScope, so changes a handler makes, such as credentials, apply to the
        /// connection; with no subscribers nothing happens.
        /// </summary>
        private void OnBeforeWmiConnect(ConnectionOptions connParams)
        {
            if (this.BeforeWmiConnect != null)
            {
                WmiConnectionEventArgs e = new WmiConnectionEventArgs();
                e.Connection = connParams;
                this.BeforeWmiConnect(this, e);
            }
        }

        #endregion Event: BeforeWmiConnect

        /// <summary>
        /// Target machine name; both constructors replace null or empty input with the local
        /// machine name.
        /// </summary>
        private string m_sMachine;

        #region CTOR
        public WmiServiceCollection(string sMachine)
        {
            this.m_sMachine = sMachine;

            if (string.IsNullOrEmpty(this.m_sMachine))
            {
                this.m_sMachine = Environment.MachineName;
            }
        }

        public WmiServiceCollection()
        {
            this.m_sMachine = Environment.MachineName;
        }
        #endregion CTOR

        public WmiService GetService(string sName)
        {
            // In a WMI path "." means the local machine; this covers the case where the field is
            // empty.
            string machine = string.IsNullOrEmpty(this.m_sMachine) ? @"." : this.m_sMachine;

            // For machine SRV1 and name Spooler this yields
            // \\SRV1\root\cimv2:Win32_Service.Name="Spooler", a path to one service instance.
            string sScopeString = string.Format(@"\\{0}\root\cimv2:Win32_Service.Name=""{1}""", machine, sName);

            ManagementPath path = new ManagementPath(sScopeString);

            ConnectionOptions options = new ConnectionOptions();
            options.Authentication = AuthenticationLevel.PacketPrivacy;
            options.Impersonation = ImpersonationLevel.Impersonate;
            this.OnBeforeWmiConnect(options);

            ManagementScope scope = new ManagementScope(sScopeString, options);
            scope.Connect();

            ManagementObject mgmtService = new ManagementObject(scope, path, null);
            try
            {
                // Get fetches the instance; a NotFound status becomes a null result so callers can
                // test for absence, while other WMI errors propagate.
                mgmtService.Get();
            }
            catch (ManagementException ex)
            {
                if (ex.ErrorCode == ManagementStatus.NotFound)
                {
                    return null;
                }
                throw ex;
            }
            return new WmiService(mgmtService);
        }

        public void InstallService(ServiceInstallParams installParams)
        {
            string machine = string.IsNullOrEmpty(this.m_sMachine) ? @"." : this.m_sMachine;

            // This path names the Win32_Service class rather than an instance, because Create is
            // invoked on the class.
            string sScopeString = string.Format(@"\\{0}\root\cimv2:Win32_Service", machine);

            ManagementPath path = new ManagementPath(sScopeString);

            ConnectionOptions options = new ConnectionOptions();
            options.Authentication = AuthenticationLevel.PacketPrivacy;
            options.Impersonation = ImpersonationLevel.Impersonate;
            this.OnBeforeWmiConnect(options);

            ManagementScope scope = new ManagementScope(sScopeString, options);
            scope.Connect();

            ManagementClass mgmtService = new ManagementClass(scope, path, null);

            try
            {
                mgmtService.Get();

                using (ManagementBaseObject objInParams = mgmtService.GetMethodParameters("Create"))
                {
                    objInParams.Properties["Name"].Value = installParams.Name;
                    objInParams.Properties["DisplayName"].Value = installParams.DisplayName;
                    objInParams.Properties["PathName"].Value = installParams.PathName;
                    // ServiceType and ErrorControl are sent as their integer enum values, while
                    // StartMode is sent as its enum member name.
                    objInParams.Properties["ServiceType"].Value = (int)installParams.ServiceType;
                    objInParams.Properties["ErrorControl"].Value = (int)installParams.ErrorControl;
                    objInParams.Properties["StartMode"].Value = installParams.StartMode.ToString();
                    objInParams.Properties["StartName"].Value = installParams.StartName;
                    objInParams.Properties["StartPassword"].Value = installParams.StartPassword;
                    objInParams.Properties["LoadOrderGroup"].Value = installParams.LoadOrderGroup;
                    objInParams.Properties["LoadOrderGroupDependencies"].Value = installParams.LoadOrderGroupDependencies;
                    objInParams.Properties["ServiceDependencies"].Value = installParams.ServiceDependencies;
                    objInParams.Properties["DesktopInteract"].Value = installParams.DesktopInteract;

                    ManagementBaseObject objOutParams = mgmtService.InvokeMethod("Create", objInParams, null);

                    using (objOutParams)
                    {
                        // Create reports failure through ReturnValue rather than an exception, so
                        // any nonzero code is thrown as a ServiceException carrying that code.
                        int iRet = System.Convert.ToInt32(objOutParams.Properties["ReturnValue"].Value);

                        if (iRet != 0)
                        {
                            throw new ServiceException(iRet);
                        }
                    }

                }
            }
            catch (ManagementException ex)
            {
                // WMI-level failures are also reported as ServiceException, with the management
                // error code converted to text.
                throw new ServiceException(ex.ErrorCode.ToString(), ex.InnerException);
            }
        }

        public void UninstallService(string serviceName)
        {
            WmiService service = null;
            try
            {
                // A missing service counts as already uninstalled: a null result or a NotFound
                // exception both return quietly, and other exceptions are rethrown with their
                // original stack.
                service = this.GetService(serviceName);
            }
            catch (ManagementException ex)
            {
                if (ex.ErrorCode == ManagementStatus.NotFound)
                {
                    return;
                }
                throw;
            }
            if (service == null)
            {
                return;
            }
            service.Uninstall();
        }
    }
}
