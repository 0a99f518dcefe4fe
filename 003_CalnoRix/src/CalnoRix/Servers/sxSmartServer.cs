/*
 * Models one server for data-bound grid views: the constructor normalises the given name, and the
 * DNS-backed properties re-resolve name and addresses on demand, with results cached for 60
 * seconds. An optional background thread swaps the blinking icon every 500 ms. An RPC protocol
 * object is created lazily on first use, and its status changes are passed on as property-change
 * notifications. State is shared between the UI thread and the blink thread through the icon
 * fields, the blink flag and a lock. Errors end up in sLastError rather than being thrown.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.Net.Sockets;
using CalnoRix.Servers;
using System.Drawing;
using CalnoRix.Collections;
using CalnoRix.General;

namespace CalnoRix.Servers
{
    /// <summary>
    /// This is a server class designed for easy-to-view data grids. It implements property binding te become resposive to server changes.
    /// </summary>
    public class sxSmartServer : sxBindableObject  // needed for server object data grid views
    {
        /// <summary>
        /// Raised from the finally block of InitNameAndIP, so it fires after every name lookup: on
        /// a cache hit, on success and on failure.
        /// </summary>
        public event EventHandler evntInitFinished;

        /// <summary>
        /// Holds the on, off and stopped images. When it is null, default_icons fills it lazily
        /// from the icon getter and from the start and stop methods.
        /// </summary>
        public sxBlinkingIconSet oServerBLinkingIcons;    // images for running and stopped

        protected Image _imgBlinkingIcon;   // actual image
        protected System.Threading.Thread _tBlinking;

        /// <summary>
        /// Cleared by StopBlinking and Dispose. The blink loop re-reads it under _oBlinkLock before
        /// each icon swap.
        /// </summary>
        protected bool _bBlink = false;
        private readonly object _oBlinkLock = new object();
        protected string _sFQDN;
        protected string _sNETBIOSName;
        protected IPAddress[] _arrIPs;

        protected string _sLastErrorString;

        protected int _iAvailabilityUpdateInterval;    // ms
        protected bool bDNSResolved = false;         // true if a matching dns name or ip exist.
        protected string _sOriginalServerName = null;    // this is the name that is given to the object during creation

        DateTime dtLastSuccessfulScan;   // time of last successfull resolution. Used to avoid excessive dns lookups
        bool bLocal = false;

        /// <summary>
        /// Created lazily by GetRPCProtocol and disposed by Dispose or the finalizer.
        /// </summary>
        protected sxProtocolBase __oRPCProtocol = null;

        protected virtual void onInitFinished()
        {
            if (evntInitFinished != null)
            {
                evntInitFinished(this, new EventArgs());
            }
        }

        public sxSmartServer(string Server_Name_or_IP)   // requires the name or ip address of a server
        {
            _imgBlinkingIcon = null;
            _iAvailabilityUpdateInterval = 0;   // no blinking
            bDNSResolved = false;

            InitParams(Server_Name_or_IP);
        }

        /// <summary>
        /// The interval is stored after InitParams has run. A non-zero value makes GetRPCProtocol
        /// use the interval-based protocol constructor.
        /// </summary>
        public sxSmartServer(string Server_Name_or_IP, int iAvailabilityUpdateInterval) :
            this(Server_Name_or_IP)
        {
            this._iAvailabilityUpdateInterval = iAvailabilityUpdateInterval;
        }
        public sxSmartServer(string Server_Name_or_IP,
            int iAvailabilityUpdateInterval,
            sxBlinkingIconSet Server_Blinking_Icons) : this(Server_Name_or_IP)
        {
            this.oServerBLinkingIcons = Server_Blinking_Icons;
            this._iAvailabilityUpdateInterval = iAvailabilityUpdateInterval;
        }

        ~sxSmartServer()
        {
            if (__oRPCProtocol != null)
            {
                __oRPCProtocol.Dispose();
            }
        }

        public virtual void Dispose()
        {
            sxDebug.WriteLine("Disposing blinking thread");
            _bBlink = false;

            if (__oRPCProtocol != null)
            {
                __oRPCProtocol.Dispose();

            }
        }

        public void StopAllThreads()
        {
            // Going through the property creates a protocol first if none exists yet, then
            // disposes it.
            oRPCProtocol.Dispose();
            StopBlinking();
        }

        public void StopBlinking()
        {
            // Installs the default set through default_icons when no set is present. The blink
            // thread checks the cleared flag before each icon change.
            if (oServerBLinkingIcons == null)
            {
                default_icons();
            }
            // The flag and the stopped icon are set together under the lock, so the blink thread
            // cannot replace the stopped image with On or Off after this block.
            lock (_oBlinkLock)
            {
                _bBlink = false;
                _imgBlinkingIcon = oServerBLinkingIcons._imgServerBlinkingStopped;
            }
            FirePropertyChanged("imgBlinkingIcon");
        }
        public void StartBlinking()    // only used when cycling through the list
        {
            // Returns early when already blinking, so a second call does not start a second
            // thread.
            if (_bBlink) return;

            if (oServerBLinkingIcons == null)
            {
                default_icons();
            }

            _bBlink = true;
            _tBlinking = new System.Threading.Thread(_tProcBlink);
            _tBlinking.Start();
        }

        public System.Drawing.Image imgBlinkingIcon
        {
            get
            {
                if (oServerBLinkingIcons == null)
                {
                    // default_icons also sets the current icon to the Off image, so the first read
                    // returns Off rather than null.
                    default_icons();
                }
                return _imgBlinkingIcon;
            }
        }

        public string sServerFQDN
        {
            get
            {
                // Each read may trigger a DNS lookup and raise evntInitFinished; lookups are
                // skipped only while the cache in InitNameAndIP is fresh.
                InitNameAndIP(_sOriginalServerName);
                return _sFQDN;
            }
        }
        public string sServerNETBIOS
        {
            get
            {
                InitNameAndIP(_sOriginalServerName);
                return _sNETBIOSName;
            }
        }
        public IPAddress[] arrIPAddresses
        {
            get
            {
                InitNameAndIP(_sOriginalServerName);
                return _arrIPs;
            }
        }
        public sxRPCProtocol oRPCProtocol
        {
            get
            {
                return GetRPCProtocol();
            }

        }

        public virtual sxProtocolBase.e_Availability_Status eRPCProtocolStatus
        {
            get
            {
                return GetRPCProtocol().eAvailabilityStatus;
            }
        }
        public Image imgRPCProtocolImage
        {
            get
            {
                return GetRPCProtocol().imgServerIcon;
            }
        }
        public string sRPCProtocolError
        {
            get
            {
                return GetRPCProtocol().sLastError;
            }
        }

        public String sLastError
        {
            get { return this._sLastError; }
        }
        protected string _sLastError
        {
            get
            {
                return _sLastErrorString;
            }
            set
            {
                _sLastErrorString = value;
                // Every assignment raises a change for the public sLastError, including the reset
                // to null at the start of each lookup.
                FirePropertyChanged("sLastError");
            }
        }

        public string sServerName
        {
            get
            {
                return _sOriginalServerName;
            }
        }

        public bool bIsLocal
        {
            get
            {
                return bLocal;
            }
        }
        void default_icons()
        {
            this.oServerBLinkingIcons = new sxBlinkingIconSet();
            // The Off image comes from the Empty_16 resource, so blinking alternates between a
            // blank image and the computer icon.
            oServerBLinkingIcons._imgServerBlinkingOff = libCalnoRixCommon.Properties.Resources.Empty_16;
            oServerBLinkingIcons._imgServerBlinkingOn = libCalnoRixCommon.Properties.Resources.ADComputer_16;
            oServerBLinkingIcons._imgServerBlinkingStopped = libCalnoRixCommon.Properties.Resources.ADComputer_16;
            this._imgBlinkingIcon = oServerBLinkingIcons._imgServerBlinkingOff;
        }

        void _tProcBlink()   // used for server problems and to show that the rpc protocol is active
        {
            System.Diagnostics.Debug.WriteLine("Blinking started for server: " + _sFQDN);
            // Each pass shows On for 500 ms and Off for 500 ms, so one full blink takes about one
            // second. The loop ends at the next check after the flag is cleared.
            while (_bBlink)
            {
                lock (_oBlinkLock)
                {
                    if (!_bBlink) break;
                    _imgBlinkingIcon = oServerBLinkingIcons._imgServerBlinkingOn;
                }
                FirePropertyChanged("imgBlinkingIcon");
                System.Threading.Thread.Sleep(500);

                lock (_oBlinkLock)
                {
                    if (!_bBlink) break;
                    _imgBlinkingIcon = oServerBLinkingIcons._imgServerBlinkingOff;
                }
                FirePropertyChanged("imgBlinkingIcon");
                System.Threading.Thread.Sleep(500);
            }
        }  // only used when cycling through the list

        // ------------- init for name and ip 

        void InitParams(string e)
        {
            _sOriginalServerName = e;

            // Null, empty, ".", "localhost" and "loopback" (case-insensitive for the last two) all
            // become the machine name. bLocal is then true for these and for any name equal to the
            // machine name, ignoring case.
            if (string.IsNullOrEmpty(e) || e == "." || e.ToLower() == "localhost" || e.ToLower()=="loopback")
            {
                _sOriginalServerName = System.Environment.MachineName;
            }
            bLocal = (_sOriginalServerName.ToLower() == System.Environment.MachineName.ToLower());
        }

        protected void InitNameAndIP(string sNameOrIP)  // without dns names it won't get the ip proper.
        {
            try
            {
                // cache dns scantimes for about a minute to avoid unecessary dns resolution
                if ((!string.IsNullOrEmpty(this._sFQDN)) &&
                    (!string.IsNullOrEmpty(this._sNETBIOSName)) &&
                    (_arrIPs != null &&
                    _arrIPs.Length > 0) &&
                    DateTime.Now.Subtract(dtLastSuccessfulScan).TotalSeconds < 60
                    ) return;

                dtLastSuccessfulScan = DateTime.Now;

                sxDebug.WriteLine("InitNameAndIP on sNameOrIP=" + sNameOrIP);

                _sLastError = null;
                // Overwrites the stored name with the argument; the local branch below then
                // replaces it with "localhost", which changes sServerName.
                _sOriginalServerName = sNameOrIP;

                if (sNameOrIP == null || sNameOrIP == "" || sNameOrIP.ToLower() == "localhost")
                {
                    _sNETBIOSName = System.Environment.GetEnvironmentVariable("computername");
                    _sFQDN = System.Net.Dns.GetHostName();
                    _arrIPs = System.Net.Dns.GetHostAddresses(_sFQDN);
                    _sOriginalServerName = "localhost";
                    return;
                }

                System.Net.IPHostEntry oHostEntry = System.Net.Dns.Resolve(sNameOrIP);
                // A HostName that parses as an IP address is treated as an unresolved name. In
                // that case the error text stays empty unless the entry itself was null.
                if (oHostEntry == null || GetIPAddress(oHostEntry.HostName) != null)   // the .Resolve method seems to return the IP addres on the first string if there is no match.
                {
                    string error = ""; if (oHostEntry == null) error = libCalnoRixCommon.Properties.Resources.ErrorNoDNSRecord;
                    sxDebug.WriteLine(error + ": " + sNameOrIP);
                    throw new Exception(libCalnoRixCommon.Properties.Resources.ErrorUnreachableHost + ":" + error);
                }

                this._sFQDN = oHostEntry.HostName;
                this._arrIPs = oHostEntry.AddressList;

                //Set NETBIOS Name
                if (_sFQDN.LastIndexOf('.') < 0)
                {
                    this._sNETBIOSName = this._sFQDN;
                }
                else
                {
                    // The short name is the text before the first dot, e.g. "srv01.corp.local"
                    // gives "srv01". A name without dots is used whole.
                    this._sNETBIOSName = this._sFQDN.Substring(0, _sFQDN.IndexOf('.'));
                }

                bDNSResolved = true;
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown; the formatted message is stored in _sLastError and
                // the properties return whatever values the fields still hold.
                _sLastError = string.Format(libCalnoRixCommon.Properties.Resources.ErrorGeneralInit, ex.Message);
                sxDebug.WriteLine(_sLastError);
                return;
            }
            finally
            {
                onInitFinished();
            }
            return;

        }

        IPAddress GetIPAddress(string Address)
        {
            try
            {
                IPAddress IP;
                // TryParse reports bad input through its result, so this returns null for any text
                // that is not an IP address.
                if (IPAddress.TryParse(Address, out IP))
                    return IP;
                else
                    return null;
            }
            catch
            {
                return null;
            }
        }

        sxRPCProtocol GetRPCProtocol()
        {
            if (__oRPCProtocol == null)
            {
                // With interval 0 the bool overload receives false; any other interval, including
                // a negative one, goes to the interval overload.
                if (_iAvailabilityUpdateInterval == 0)
                {
                    __oRPCProtocol = new sxRPCProtocol(this.sServerName, _iAvailabilityUpdateInterval>0);
                }
                else
                {
                    __oRPCProtocol = new sxRPCProtocol(this.sServerName, _iAvailabilityUpdateInterval);
                }
                // Status changes of the protocol are turned into change notifications for the two
                // protocol-backed grid columns.
                __oRPCProtocol.AvailabilityStatusChanged += new sxProtocolBase.AvailabilityStatusChangedHandler(
                    (sender, e) =>
                    {
                        FirePropertyChanged("imgRPCProtocolImage");
                        FirePropertyChanged("eRPCProtocolStatus");
                    });
            }
            return (sxRPCProtocol)__oRPCProtocol;
        }
    }
}
