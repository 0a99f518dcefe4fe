/*
 * Holds one monthly schedule entry, made up of a list of days, a time and an increment. All three
 * values are fixed by the constructor and exposed through read-only properties.
 */
using System;
using System.Collections.Generic;

namespace CalnoRix.Controls.Schedule
{
    public class sxSchedMonthly
    {
        private List<int> _lDays;
        private DateTime _oTime;
        private int _iIncrement;

        public sxSchedMonthly(List<int> Days, DateTime oTime, int Increment)
        {
            _lDays = new List<int>();
            _oTime = oTime;
            // The caller's list reference replaces the freshly created one, so later changes to
            // that list show through lDays.
            _lDays = Days;
            _iIncrement = Increment;

        }

        public string sTime
        {
            get 
            {
                // TimeSpan's default format is used, so 14:30 gives "14:30:00".
                return _oTime.TimeOfDay.ToString();
            }
        }

        public List<int> lDays
        {
            get
            {
                return _lDays;
            }
        }

        public DateTime oTime
        {
            get
            {
                return _oTime;
            }
        }

        public int iIncrement
        {
            get
            {
                return _iIncrement;
            }
        }
    }
}
