using System;
using System.Diagnostics;
using System.ServiceProcess;
using System.Timers;
using Microsoft.Win32;

using CalnoRix.General;

namespace SecReportEnt.Service
{
    /// <summary>
    /// CalnoRix Secure Report Job Service. Every ServiceTimerInterval seconds it calls MakeTick of
    /// the web service at WebServiceUrl; the installer writes both values under
    /// HKLM\Software\CalnoRix\SecReportEnt. A failed call is logged and the next tick goes on.
    /// </summary>
    public class SecReportJobService : ServiceBase
    {
        #region Fields Section

        private const string CONST_ServiceName = "CalnoRix.SecReport";
        private const string CONST_RegPath = @"Software\CalnoRix\SecReportEnt";

        private sxEventLog oSecReportEventLog = new sxEventLog(LogOptions.Default);
        private SecReportWS.SecReportWS oWebService = null;
        private Timer oTimer = null;

        #endregion

        #region Constructor

        public SecReportJobService()
        {
            this.ServiceName = CONST_ServiceName;
        }

        public static void Main()
        {
            ServiceBase.Run(new SecReportJobService());
        }

        #endregion

        protected override void OnStart(string[] args)
        {
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey(CONST_RegPath);

            oWebService = new SecReportWS.SecReportWS();
            oWebService.Url = regKey.GetValue("WebServiceUrl").ToString();

            oTimer = new Timer(Convert.ToInt32(regKey.GetValue("ServiceTimerInterval")) * 1000);
            oTimer.Elapsed += new ElapsedEventHandler(oTimer_Elapsed);
            oTimer.Start();
        }

        protected override void OnStop()
        {
            oTimer.Stop();
        }

        private void oTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                oWebService.MakeTick();
            }
            catch (Exception eX)
            {
                oSecReportEventLog.Log("Failed to call MakeTick of '" + oWebService.Url + "'.\n" + sxDebug.GetRecursiveException(eX), EventLogEntryType.Error);
            }
        }
    }
}
