#define TRACE
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Management;
using System.Resources;
using CalnoRix.WTS;
using CalnoRix.WMI;

namespace CalnoRix.TS
{
	public class tsServer
	{   
		private	string _sGuid;
		private	string _sName;
		private tsSessionsCollection _colSessions;
		private ManagementObjectCollection oMgmtObjectCollection;

		public string sGuid
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return _sGuid;}
		}
		
		public string sName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return _sName;}
		}

		public tsSessionsCollection colSessions
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return _colSessions;}
		}

		/// <summary>
		/// Queries the server over WMI on construction, so creating one blocks on the remote call
		/// and fails if the query fails.
		/// </summary>
		public tsServer(string sName, Boolean bIncludeProcesses) 
		{
			Guid oGuid;
			
			// Generate uid
			oGuid = Guid.NewGuid();
			// A fresh id per instance, so two entries for the same server name stay distinct and
			// can be removed separately.
			this._sGuid = oGuid.ToString();

			this._sName = sName;

			// Query Terminal Server 
			oMgmtObjectCollection = wmiHelperFunctions.GetManagementObjectCollection(sName, "Win32_TerminalService");

			// SessionsCollection
			this._colSessions = new tsSessionsCollection(sName, bIncludeProcesses, oMgmtObjectCollection);
		}
	}
}
