using System.Diagnostics;
using CalnoRix.Collections;

namespace CalnoRix.Performance
{
    /// <summary>
    /// One performance counter of a category or of one of its instances.
    /// </summary>
    public class sxPerfCounter : sxBindableObject
    {
        private object _oOwner;
        private PerformanceCounter _oPC;
        private int _iUpdateInterval;

        internal sxPerfCounter(object oOwner, PerformanceCounter oPC, int iUpdateInterval)
        {
            _oOwner = oOwner;
            _oPC = oPC;
            _iUpdateInterval = iUpdateInterval;
        }

        public string sCounterName
        {
            get { return _oPC.CounterName; }
        }
    }
}
