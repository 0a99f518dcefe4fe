/*
 * Decides whether a server is reachable by running a WMI query against its root\cimv2 namespace,
 * optionally with domain credentials, and reports the result to sxProtocolBase. A status is reused
 * for a minute through lastStatus and lastCheckTime. Any exception marks the server OFFLINE and
 * stores the message in _sLastError.
 */
using CalnoRix.General;
using System;
using System.Management;
using System.Security;

namespace CalnoRix.Servers
{
	public class sxWMIProtocol : sxProtocolBase
	{
		private SecureString password;

		private string userName;

		private string domain;

		private DateTime lastCheckTime;

		private e_Availability_Status lastStatus;

		public string sDomain
		{
			get
			{
				string result = domain;
				return result;
			}
		}

		public string sUserName
		{
			get
			{
				string result = userName;
				return result;
			}
		}

		/// <summary>
		/// lastCheckTime is not reset here, so a status cached within the last minute is still
		/// returned after the credentials change.
		/// </summary>
		public void ChangeCredentials(string sDomain, string sUser, SecureString ssPasword)
		{
			domain = sDomain;
			userName = sUser;
			password = ssPasword;
		}

		public sxWMIProtocol(string Name_or_IP, bool bAsync)
			: base(Name_or_IP, bAsync)
		{
			password = new SecureString();
			userName = null;
			domain = null;
			lastCheckTime = DateTime.MinValue;
			lastStatus = e_Availability_Status.UKNOWN;
		}

		public sxWMIProtocol(string Name_or_IP, int Update_Availability_Interval_In_Seconds)
			: base(Name_or_IP, Update_Availability_Interval_In_Seconds)
		{
			password = new SecureString();
			userName = null;
			domain = null;
			lastCheckTime = DateTime.MinValue;
			lastStatus = e_Availability_Status.UKNOWN;
		}

		public sxWMIProtocol(string Name_or_IP, int Update_Availability_Interval_In_Seconds, sxAvailabilitysIconSet Server_Status_Icons)
			: base(Name_or_IP, Update_Availability_Interval_In_Seconds, Server_Status_Icons)
		{
			password = new SecureString();
			userName = null;
			domain = null;
			lastCheckTime = DateTime.MinValue;
			lastStatus = e_Availability_Status.UKNOWN;
		}

		/// <summary>
		/// Only this constructor stores credentials, and it starts an availability update at once.
		/// </summary>
		public sxWMIProtocol(string Name_or_IP, int Update_Availability_Interval_In_Seconds, sxAvailabilitysIconSet Server_Status_Icons, string sUserName, string sDomain, SecureString sPassword)
			: base(Name_or_IP, Update_Availability_Interval_In_Seconds, Server_Status_Icons)
		{
			password = new SecureString();
			userName = null;
			domain = null;
			lastCheckTime = DateTime.MinValue;
			lastStatus = e_Availability_Status.UKNOWN;
			domain = sDomain;
			userName = sUserName;
			password = sPassword;
			lastCheckTime = DateTime.MinValue;
			UpdateAvailabilityStatusNow();
		}

		protected override e_Availability_Status GetAvailabilityStatus()
		{
			try
			{
				TimeSpan elapsed = DateTime.Now.Subtract(lastCheckTime);
				// lastCheckTime starts at DateTime.MinValue, so the first call queries. A call 40
				// seconds after a success returns the cached status, and one after 70 seconds
				// queries again. Failures never update lastCheckTime, so after an error every call
				// queries.
				if (elapsed.TotalMinutes <= 1.0)
				{
					return lastStatus;
				}
				ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_ComputerSystem");
				ConnectionOptions connectionOptions = new ConnectionOptions();
				connectionOptions.Timeout = new TimeSpan(0, 0, 0, 30);
				// Credentials are sent only when both domain and user name are set; otherwise the
				// connection uses the current identity.
				if (!string.IsNullOrEmpty(domain) && !string.IsNullOrEmpty(userName))
				{
					connectionOptions.Username = domain + "\\" + userName;
					connectionOptions.Password = sxImpersonator.SecureStringToString(password);
				}
				string sScope = "\\\\.\\root\\cimv2";
				// An empty name or "." keeps the local scope; a server named srv1 gives
				// \\srv1\root\cimv2.
				if (_sServerName != "" && _sServerName != ".")
				{
					sScope = "\\\\" + _sServerName + "\\root\\cimv2";
				}
				searcher.Scope = new ManagementScope(sScope, connectionOptions);
				ManagementObjectCollection results = searcher.Get();
				lastCheckTime = DateTime.Now;
				// Any non-null collection counts as ONLINE, and its rows are never read.
				if (results != null)
				{
					lastStatus = e_Availability_Status.ONLINE;
					return lastStatus;
				}
				lastStatus = e_Availability_Status.OFFLINE;
				return lastStatus;
			}
			catch (Exception ex)
			{
				_sLastError = "Server " + _sServerName + " is not accessible.\r\n" + ex.Message;
				lastStatus = e_Availability_Status.OFFLINE;
				return lastStatus;
			}
		}
	}
}
