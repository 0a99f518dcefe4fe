using System;
using ActiveDs;

namespace CalnoRix.DS.AD
{
    /// <summary>
    /// A directory large integer (IADsLargeInteger or Int64) read as a FILETIME.
    /// </summary>
    public class sxLargeInteger
    {
        private long _lValue;

        public sxLargeInteger(object oValue)
        {
            IADsLargeInteger oLargeInt = oValue as IADsLargeInteger;
            if (oLargeInt != null)
                _lValue = ((long)oLargeInt.HighPart << 32) | (uint)oLargeInt.LowPart;
            else
                _lValue = Convert.ToInt64(oValue);
        }

        /// <summary>
        /// 0 (never set) gives 1601-01-01; values past DateTime's range give DateTime.MaxValue.
        /// </summary>
        public static explicit operator DateTime(sxLargeInteger oValue)
        {
            if (oValue._lValue < 0 || oValue._lValue > DateTime.MaxValue.ToFileTimeUtc())
                return DateTime.MaxValue;
            return DateTime.FromFileTime(oValue._lValue);
        }
    }
}
