using System;
using System.Globalization;
using System.Management;
using CalnoRix.WTS;

namespace CalnoRix.WMI
{
    /// <summary>
    /// WMI query and conversion helpers. The queries and the DMTF time conversion are those of
    /// wtsHelperFunctions.
    /// </summary>
    public class wmiHelperFunctions
    {
        public delegate void dlgNonCriticalErrorOccured(Exception exp);

        /// <summary>
        /// Every instance of the WMI class sModule on sMachine ("." or "" for the local computer).
        /// </summary>
        public static ManagementObjectCollection GetManagementObjectCollection(string sMachine, string sModule)
        {
            return wtsHelperFunctions.GetManagementObjectCollection(sMachine, sModule);
        }

        /// <summary>
        /// The instances of sModule that satisfy the WHERE condition sFilter.
        /// </summary>
        public static ManagementObjectCollection GetManagementObjectCollection(string sMachine, string sModule, string sFilter)
        {
            return wtsHelperFunctions.GetManagementObjectCollection(sMachine, sModule, sFilter);
        }

        /// <summary>
        /// Every instance of sModule; with bReturnImmediately the collection is read as it arrives.
        /// </summary>
        public static ManagementObjectCollection GetManagementObjectCollection(string sMachine, string sModule, bool bReturnImmediately)
        {
            ManagementObjectSearcher query = new ManagementObjectSearcher("SELECT * FROM " + sModule);
            query.Scope = wtsHelperFunctions.GetMangementScope(sMachine);
            query.Options.ReturnImmediately = bReturnImmediately;
            return query.Get();
        }

        public static DateTime ConvertWmiTime(string sTime)
        {
            return wtsHelperFunctions.ConvertWmiTime(sTime);
        }

        /// <summary>
        /// The name of a language or locale id, e.g. 1033 gives "English (United States)".
        /// </summary>
        public static string WmiEncode(uint iLCID)
        {
            return new CultureInfo((int)iLCID).DisplayName;
        }

        /// <summary>
        /// The text of Win32_NetworkAdapter.NetConnectionStatus.
        /// </summary>
        public static string GetNetConnectionStatus(UInt16 iStatus)
        {
            return wmiCodeConvertors.NetConnectionStatus(iStatus);
        }
    }

    /// <summary>
    /// State of a logon session as sxWMISession reports it.
    /// </summary>
    public enum wmiSessionState
    {
        Active,
        Disconnected
    }

    /// <summary>
    /// One Win32_Process of a computer, found by its process id.
    /// </summary>
    public class wmiProcess
    {
        private DateTime _dtCreationTime = DateTime.MinValue;

        public wmiProcess(string sMachine, int iPID)
        {
            foreach (ManagementObject oMO in wmiHelperFunctions.GetManagementObjectCollection(sMachine, "Win32_Process", "ProcessId = " + iPID))
            {
                if (oMO["CreationDate"] != null)
                    _dtCreationTime = ManagementDateTimeConverter.ToDateTime((string)oMO["CreationDate"]);
            }
        }

        /// <summary>
        /// DateTime.MinValue when the process was not found.
        /// </summary>
        public DateTime dtCreationTime
        {
            get { return _dtCreationTime; }
        }
    }
}
