using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CalnoRix.API;
using SV_101_TYPES = CalnoRix.API.apiNet.SV_101_TYPES;

namespace CalnoRix.Controls
{
    public delegate void DomainDiscoveredEventHandler(object sender, DomainDiscoveredEventArgs e);

    public class DomainDiscoveredEventArgs : EventArgs
    {
        private sxDomainBrowser _oDomain;
        public DomainDiscoveredEventArgs(sxDomainBrowser oDomain) { _oDomain = oDomain; }
        public sxDomainBrowser oDomain { get { return _oDomain; } }
    }

    /// <summary>
    /// One domain of the network neighbourhood; Select lists its servers (NetServerEnum).
    /// </summary>
    public class sxDomainBrowser
    {
        private string _sName;
        public sxDomainBrowser(string sName) { _sName = sName; }
        public string Name { get { return _sName; } }

        /// <summary>
        /// Servers of this domain of the given types; empty when the domain cannot be browsed.
        /// </summary>
        public List<ServerInfo> Select(SV_101_TYPES eTypes)
        {
            List<ServerInfo> lServers = new List<ServerInfo>();
            foreach (apiNet.SERVER_INFO_101 oInfo in sxNetworkBrowser.Enum<apiNet.SERVER_INFO_101>(101, eTypes, _sName))
                lServers.Add(new ServerInfo(oInfo));
            return lServers;
        }
    }

    /// <summary>
    /// Domains found so far, by name; SafeIterator gives a copy that may be walked while discovery adds more.
    /// </summary>
    public class sxDomainBrowserCollection
    {
        private List<sxDomainBrowser> _lDomains = new List<sxDomainBrowser>();
        internal void Add(sxDomainBrowser oDomain) { lock (_lDomains) _lDomains.Add(oDomain); }
        public sxDomainBrowser[] SafeIterator() { lock (_lDomains) return _lDomains.ToArray(); }
        public sxDomainBrowser this[string sName]
        {
            get
            {
                foreach (sxDomainBrowser oDomain in SafeIterator())
                    if (string.Equals(oDomain.Name, sName, StringComparison.OrdinalIgnoreCase)) return oDomain;
                return null;
            }
        }
    }

    /// <summary>
    /// Network neighbourhood browser: finds the domains on a background thread and raises
    /// DomainDiscovered for each.
    /// </summary>
    public class sxNetworkBrowser
    {
        public event DomainDiscoveredEventHandler DomainDiscovered;
        private sxDomainBrowserCollection _oDomains = new sxDomainBrowserCollection();

        public sxNetworkBrowser()
        {
            System.Threading.Thread t = new System.Threading.Thread(DiscoverDomains);
            t.IsBackground = true;
            t.Start();
        }

        public sxDomainBrowserCollection Domains { get { return _oDomains; } }

        /// <summary>
        /// The server types a search can be filtered by (every type bit, not the enumeration flags).
        /// </summary>
        public SV_101_TYPES AllOptions
        {
            get { return SV_101_TYPES.ALL & ~(SV_101_TYPES.DOMAINENUM | SV_101_TYPES.LOCAL_LIST_ONLY); }
        }

        private void DiscoverDomains()
        {
            foreach (apiNet.SERVER_INFO_100 oInfo in Enum<apiNet.SERVER_INFO_100>(100, SV_101_TYPES.DOMAINENUM, null))
            {
                sxDomainBrowser oDomain = new sxDomainBrowser(oInfo.sv100_name);
                _oDomains.Add(oDomain);
                if (DomainDiscovered != null) DomainDiscovered(this, new DomainDiscoveredEventArgs(oDomain));
            }
        }

        /// <summary>
        /// NetServerEnum at the given level; empty if netapi32 is not there or the call fails.
        /// </summary>
        internal static List<T> Enum<T>(int iLevel, SV_101_TYPES eTypes, string sDomain)
        {
            List<T> lRet = new List<T>();
            IntPtr pBuf = IntPtr.Zero;
            try
            {
                int iRead, iTotal;
                if (apiNet.NetServerEnum(null, iLevel, out pBuf, -1, out iRead, out iTotal, eTypes, sDomain, IntPtr.Zero) != enNET_API_STATUS.NERR_Success)
                    return lRet;
                int iSize = Marshal.SizeOf(typeof(T));
                for (int i = 0; i < iRead; i++)
                    lRet.Add((T)Marshal.PtrToStructure(new IntPtr(pBuf.ToInt64() + i * iSize), typeof(T)));
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("sxNetworkBrowser: " + ex.Message);
            }
            finally
            {
                if (pBuf != IntPtr.Zero) apiNet.NetApiBufferFree(pBuf);
            }
            return lRet;
        }
    }
}
