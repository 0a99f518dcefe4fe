/*
 * Looks up one network adapter's settings through WMI and copies them into public fields for
 * callers to read. GetInfo builds a WQL filter on the Win32_NetworkAdapterConfiguration class's
 * Index property and passes the returned collection to wmiNetworkAdapterConfiguration. It then
 * copies each value from that wrapper into the matching field. Until GetInfo runs, every field
 * keeps its default: null for arrays and strings, 0 for numbers. Each call replaces all of them.
 */
using System;
using System.Management;


namespace CalnoRix.WMI
{
    /// <summary>
    /// class managing the Windows management instrumentation NetworkAdapterConfiguration class. For more information,
    /// see the Microsoft WMI documentation at
    /// http://msdn.microsoft.com/library/default.asp?url=/library/en-us/wmisdk/wmi/win32_networkadapterconfiguration.asp
    /// </summary>
    public class wmiStaticNetworkAdapterConfiguration
    {
        //private variables
        private wmiNetworkAdapterConfiguration _wmiNetworkAdapterConfiguration;

        //properties
        public string[] IPAddresses;
        public string[] IPSubnets;
        public string[] DefaultIPGateway;
        public string[] DNSServers;
        public string[] DNSDomainSuffixSearchOrder;
        /// <summary>
        /// These settings are held as strings, since they are assigned straight from the wrapper
        /// without conversion.
        /// </summary>
        public string DHCPEnabled;
        public string DHCPServer;
        public string DNSDomain;
        public string DNSEnabledForWINSResolution;
        public string DNSUseSuffixInDNSRegistration;
        public string DNSRegisterDNS;
        public string IPEnabled;
        public string WINSEnableLMHostsLookup;
        public string TcpipNetbiosOptions;
        /// <summary>
        /// Numeric settings read 0 before GetInfo has run.
        /// </summary>
        public UInt32 KeepAliveInterval;
        public UInt32 KeepAliveTime;
        public UInt32 MTU;
        public UInt32 TcpMaxConnectRetransmissions;
        public UInt32 TcpMaxDataRetransmissions;
        public UInt16 TcpWindowSize;

        /// <summary>
        /// The adapter key arrives as text and is placed inside a quoted WQL literal rather than
        /// compared as a number.
        /// </summary>
        public void GetInfo(string DeviceID)
        {
            // Backslashes are doubled before quotes get their backslash, so the added escape is
            // not doubled in turn; "a\b'c" becomes "a\\b\'c". A quote in the ID then cannot end
            // the literal early.
            string escapedDeviceID = DeviceID == null ? null : DeviceID.Replace("\\", "\\\\").Replace("'", "\\'");

            // The escaped value is wrapped in single quotes inside the WQL filter. A null value
            // adds no text, so the filter compares Index (the adapter's DeviceID) with an empty literal.
            ManagementObjectCollection moC = wmiHelperFunctions.GetManagementObjectCollection(".", "Win32_NetworkAdapterConfiguration", "Index ='" + escapedDeviceID + "'");

            // The wrapper is kept in a field and replaces any earlier one, so each field below
            // reads from this call's query.
            _wmiNetworkAdapterConfiguration = new wmiNetworkAdapterConfiguration(moC);

            this.IPAddresses = _wmiNetworkAdapterConfiguration.IPAddresses;

            this.IPSubnets = _wmiNetworkAdapterConfiguration.IPSubnets;

            this.DefaultIPGateway = _wmiNetworkAdapterConfiguration.DefaultIPGateway;

            this.DNSServers = _wmiNetworkAdapterConfiguration.DNSServers;

            this.DNSDomainSuffixSearchOrder = _wmiNetworkAdapterConfiguration.DNSDomainSuffixSearchOrder;

            this.DHCPEnabled = _wmiNetworkAdapterConfiguration.DHCPEnabled;

            this.DHCPServer = _wmiNetworkAdapterConfiguration.DHCPServer;

            this.DNSDomain = _wmiNetworkAdapterConfiguration.DNSDomain;

            this.DNSEnabledForWINSResolution = _wmiNetworkAdapterConfiguration.DNSEnabledForWINSResolution;

            this.DNSUseSuffixInDNSRegistration = _wmiNetworkAdapterConfiguration.DNSUseSuffixInDNSRegistration;

            this.DNSRegisterDNS = _wmiNetworkAdapterConfiguration.DNSRegisterDNS;

            this.IPEnabled = _wmiNetworkAdapterConfiguration.IPEnabled;

            this.WINSEnableLMHostsLookup = _wmiNetworkAdapterConfiguration.WINSEnableLMHostsLookup;

            this.TcpipNetbiosOptions = _wmiNetworkAdapterConfiguration.TcpipNetbiosOptions;

            this.KeepAliveInterval = _wmiNetworkAdapterConfiguration.KeepAliveInterval;

            this.KeepAliveTime = _wmiNetworkAdapterConfiguration.KeepAliveTime;

            this.MTU = _wmiNetworkAdapterConfiguration.MTU;

            this.TcpMaxConnectRetransmissions = _wmiNetworkAdapterConfiguration.TcpMaxConnectRetransmissions;

            this.TcpMaxDataRetransmissions = _wmiNetworkAdapterConfiguration.TcpMaxDataRetransmissions;

            // After this last copy, the public fields all describe the same query result.
            this.TcpWindowSize = _wmiNetworkAdapterConfiguration.TcpWindowSize;


        }
    }
}
