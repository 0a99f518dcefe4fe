using System;
using CalnoRix.Servers;

namespace CalnoRix
{
    /// <summary>
    /// A server reached over RPC (admin shares, remote registry, service manager): it is ONLINE
    /// when its admin$ share answers within the timeout.
    /// </summary>
    public class sxRPCProtocol : sxProtocolBase
    {
        private static readonly TimeSpan oRPCTimeout = TimeSpan.FromSeconds(10);

        public sxRPCProtocol(string sServerName, bool bAsync)
            : base(sServerName, bAsync)
        {
        }

        public sxRPCProtocol(string sServerName, int Update_Availability_Interval_In_Seconds)
            : base(sServerName, Update_Availability_Interval_In_Seconds)
        {
        }

        protected override e_Availability_Status GetAvailabilityStatus()
        {
            sxAvailabilityTestResult oResult = new sxAvailabilityTests().RPC(_sServerName, oRPCTimeout);
            if (oResult.Success)
            {
                _sLastError = "";
                return e_Availability_Status.ONLINE;
            }
            _sLastError = oResult.ErrorDescription;
            return e_Availability_Status.OFFLINE;
        }
    }
}
