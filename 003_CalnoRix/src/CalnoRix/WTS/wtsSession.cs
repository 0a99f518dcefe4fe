#define TRACE
using System;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using CalnoRix.WTS;

namespace CalnoRix.WTS
{
	/// <summary>
	/// Holds one remote desktop session's details; the trailing comments name the source field for
	/// each member.
	/// </summary>
	public class wtsSession
	{   
		private int    _iID;                   // iID           (SessionID)
		private string _sSessionName;          // sSessionName  (wt_winstationname)
		private string _sUserName;             // sUserName     (wt_username)
		private string _sUserDomain;           // sUserDomain   (domainname)
		private wtsHelperFunctions.WTS_CONNECTSTATE_CLASS _eConnectState;     // eConnectState (wt_state)
		private	string _sApplication;          // sApplication  (wt_initialprogram | wt_visiblewindow)

		private CLIENT_ADDRESS _oClientAddress;			  // oClientAddress			 (client address)
		private IPAddress _oClientIP;									      // oClientIP				 (client address)

		private string _sClientName;                // sClientName          (client name)

		// winsta
		public System.DateTime  ConnectTime;		 // start connection 
		public System.DateTime  DisconnectTime;		 // start disconnect
		public System.DateTime  LastInputTime;		 // last input 
		public System.DateTime  LoginTime;			 // user login 
		public System.DateTime  CurrentTime;		 // current time 
		public WinstaInfo		oWinStationInfo;	 // winsta info

		public wtsSession()
		{
			// None is the "not yet resolved" marker that the oClientIP getter tests for.
			_oClientIP = IPAddress.None;
			// Taken once at construction in UTC, not refreshed afterwards.
			CurrentTime = System.DateTime.UtcNow;
		}
		
		public Int32 iID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return _iID;}
			[System.Diagnostics.DebuggerStepThrough()]
			set {_iID = value;}
		}
		
		public string sSessionName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return _sSessionName;}
			[System.Diagnostics.DebuggerStepThrough()]
			set {_sSessionName = value;}
		}
		
		public string sUserName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return _sUserName;}
			[System.Diagnostics.DebuggerStepThrough()]
			set {_sUserName = value;}
		}
		
		public string sUserDomain
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return _sUserDomain;}
			[System.Diagnostics.DebuggerStepThrough()]
			set {_sUserDomain = value;}
		}
		
		public wtsHelperFunctions.WTS_CONNECTSTATE_CLASS eConnectState
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return _eConnectState;}
			[System.Diagnostics.DebuggerStepThrough()]
			set {_eConnectState = value;}
		}
		
		public string sApplication
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return _sApplication;}
			[System.Diagnostics.DebuggerStepThrough()]
			set {_sApplication = value;}
		}

		internal CLIENT_ADDRESS sClientAdress
		{
			[System.Diagnostics.DebuggerStepThrough()]
			set {if (value.iAddressFamily == 2) _oClientAddress = value;}
		}

		public IPAddress oClientIP
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get 
			{
				// None marks a client address not yet turned into an IP, so the conversion runs on
				// first read and is cached.
				if (_oClientIP == IPAddress.None)
					if (this._oClientAddress.iAddressFamily == 2)
						_oClientIP = new IPAddress(new byte[] { _oClientAddress.ipAdress[2], _oClientAddress.ipAdress[3], _oClientAddress.ipAdress[4], _oClientAddress.ipAdress[5] });
					else
						_oClientIP = new IPAddress(new byte[] { 0, 0, 0, 0 });
			
				return _oClientIP;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set {_oClientIP = value;}
		}

		public string sClientName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return _sClientName;}
			[System.Diagnostics.DebuggerStepThrough()]
			set {_sClientName = value;}
		}

		internal struct CLIENT_ADDRESS
		{
			internal int iAddressFamily;
			/// <summary>
			/// Fixed 20-byte array so the struct marshals with the layout the native client address
			/// uses.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
			internal byte[] ipAdress;
		}
	}
}
