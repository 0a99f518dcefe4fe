using System;
using System.Threading;
using CalnoRix.WMI;

namespace CalnoRix.Servers
{
    /// <summary>
    /// The Win32 service type bits (own process 0x10, interactive 0x100).
    /// </summary>
    public enum e_Service_Type
    {
        SERVICE_TYPE_OWN_PROCESS_ITERACTIVE = 0x00000110
    }

    /// <summary>
    /// The Win32 start types; the values are those of ServiceStartMode.
    /// </summary>
    public enum e_Service_Start_Type
    {
        SERVICE_START_AUTO = 2,
        SERVICE_START_MANUAL = 3
    }

    /// <summary>
    /// A service of the local computer, as found by sxServiceCommands.GetService.
    /// </summary>
    public class sxService
    {
        internal WmiService _oService;

        internal sxService(WmiService oService)
        {
            _oService = oService;
        }
    }

    /// <summary>
    /// Installs, removes, starts and stops services of the local computer through WMI
    /// (WmiServiceCollection). Every failure is thrown to the caller.
    /// </summary>
    public class sxServiceCommands : IDisposable
    {
        private const int INTERACTIVE_PROCESS = 0x100;
        private WmiServiceCollection _oServices;

        public sxServiceCommands()
        {
            _oServices = new WmiServiceCollection();
        }

        /// <summary>
        /// Throws when the service does not exist.
        /// </summary>
        public sxService GetService(string sServiceName)
        {
            WmiService oService = _oServices.GetService(sServiceName);
            if (oService == null)
                throw new ServiceException("The service '" + sServiceName + "' was not found.");
            return new sxService(oService);
        }

        public void InstallService(ServiceConfigurationParameters oConfiguration)
        {
            ServiceInstallParams oParams = new ServiceInstallParams();
            oParams.Name = oConfiguration.sServiceName;
            oParams.DisplayName = oConfiguration.sDisplayName;
            oParams.PathName = oConfiguration.sPath;
            // The interactive bit goes as DesktopInteract, the rest as the WMI service type.
            oParams.ServiceType = (ServiceType)((int)oConfiguration.eServiceType & ~INTERACTIVE_PROCESS);
            oParams.DesktopInteract = ((int)oConfiguration.eServiceType & INTERACTIVE_PROCESS) != 0;
            oParams.StartMode = (ServiceStartMode)(int)oConfiguration.eStartType;
            oParams.StartName = oConfiguration.sServiceStartName;
            oParams.StartPassword = oConfiguration.sPassword;
            if (!string.IsNullOrEmpty(oConfiguration.sDependencies))
                oParams.ServiceDependencies = oConfiguration.sDependencies.Split(new char[] { ';', '\0' }, StringSplitOptions.RemoveEmptyEntries);
            _oServices.InstallService(oParams);
        }

        /// <summary>
        /// Stops the service if needed and deletes it; a missing service is left alone.
        /// </summary>
        public void UnInstallService(string sServiceName)
        {
            _oServices.UninstallService(sServiceName);
        }

        /// <summary>
        /// Starts the service and waits up to iTimeoutMilliseconds for it to run; true when it
        /// runs.
        /// </summary>
        public bool StartServiceAndWiat(string sServiceName, int iTimeoutMilliseconds)
        {
            WmiService oService = GetService(sServiceName)._oService;
            oService.Start();
            DateTime dtDeadline = DateTime.Now.AddMilliseconds(iTimeoutMilliseconds);
            while (oService.State != "Running" && DateTime.Now < dtDeadline)
            {
                Thread.Sleep(100);
                oService.Refresh();
            }
            return oService.State == "Running";
        }

        /// <summary>
        /// Stops the service and waits up to iTimeoutMilliseconds for it to stop; true when it
        /// has stopped.
        /// </summary>
        public bool StopServiceAndWait(string sServiceName, int iTimeoutMilliseconds)
        {
            WmiService oService = GetService(sServiceName)._oService;
            oService.Stop();
            oService.WaitForServiceToStop(iTimeoutMilliseconds);
            return oService.State == "Stopped";
        }

        public void Dispose()
        {
            _oServices = null;
        }
    }
}
