using System;
using System.Management;

namespace CalnoRix.WMI
{
    /// <summary>
    /// The settings of one Win32_NetworkAdapterConfiguration: the first object of the collection
    /// it is given. A missing value reads as null (or 0).
    /// </summary>
    public class wmiNetworkAdapterConfiguration
    {
        private ManagementBaseObject _oMO;

        public wmiNetworkAdapterConfiguration(ManagementObjectCollection oMOCollection)
        {
            foreach (ManagementBaseObject oMO in oMOCollection)
            {
                _oMO = oMO;
                break;
            }
        }

        private object GetValue(string sName)
        {
            return _oMO == null ? null : _oMO[sName];
        }

        private string GetString(string sName)
        {
            object oValue = GetValue(sName);
            return oValue == null ? null : oValue.ToString();
        }

        public string[] IPAddresses { get { return (string[])GetValue("IPAddress"); } }
        public string[] IPSubnets { get { return (string[])GetValue("IPSubnet"); } }
        public string[] DefaultIPGateway { get { return (string[])GetValue("DefaultIPGateway"); } }
        public string[] DNSServers { get { return (string[])GetValue("DNSServerSearchOrder"); } }
        public string[] DNSDomainSuffixSearchOrder { get { return (string[])GetValue("DNSDomainSuffixSearchOrder"); } }
        public string DHCPEnabled { get { return GetString("DHCPEnabled"); } }
        public string DHCPServer { get { return GetString("DHCPServer"); } }
        public string DNSDomain { get { return GetString("DNSDomain"); } }
        public string DNSEnabledForWINSResolution { get { return GetString("DNSEnabledForWINSResolution"); } }
        public string DNSUseSuffixInDNSRegistration { get { return GetString("DomainDNSRegistrationEnabled"); } }
        public string DNSRegisterDNS { get { return GetString("FullDNSRegistrationEnabled"); } }
        public string IPEnabled { get { return GetString("IPEnabled"); } }
        public string WINSEnableLMHostsLookup { get { return GetString("WINSEnableLMHostsLookup"); } }
        public string TcpipNetbiosOptions { get { return GetString("TcpipNetbiosOptions"); } }
        public UInt32 KeepAliveInterval { get { return Convert.ToUInt32(GetValue("KeepAliveInterval")); } }
        public UInt32 KeepAliveTime { get { return Convert.ToUInt32(GetValue("KeepAliveTime")); } }
        public UInt32 MTU { get { return Convert.ToUInt32(GetValue("MTU")); } }
        public UInt32 TcpMaxConnectRetransmissions { get { return Convert.ToUInt32(GetValue("TcpMaxConnectRetransmissions")); } }
        public UInt32 TcpMaxDataRetransmissions { get { return Convert.ToUInt32(GetValue("TcpMaxDataRetransmissions")); } }
        public UInt16 TcpWindowSize { get { return Convert.ToUInt16(GetValue("TcpWindowSize")); } }
    }
}
