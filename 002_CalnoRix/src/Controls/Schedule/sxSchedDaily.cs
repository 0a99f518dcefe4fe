/*
 * Holds a daily schedule made of a list of times and a minute increment. Both constructors drop
 * any time equal to DateTime.MinValue as an empty slot, so the list can end up with fewer times
 * than were passed in, or with none.
 */
using System;
using System.Collections.Generic;

namespace CalnoRix.Controls.Schedule
{
    public class sxSchedDaily
    {
        #region Private members
        private List<DateTime> _lTimes;
        private int _iIncrement;
        #endregion

        #region Ctor's
        public sxSchedDaily(DateTime[] arrDates, int Increment)
        {
            try
            {
                _lTimes = new List<DateTime>();
                foreach (DateTime oDate in arrDates)
                {
                    // For example, {08:00, MinValue, 14:30} gives two stored times.
                    bool bEmpty = (oDate == DateTime.MinValue);
                    if (!bEmpty)
                        _lTimes.Add(oDate);
                }
                _iIncrement = Increment;
            }
            catch (Exception ex)
            {
                // Only the message of the failure is kept, because the original exception is not
                // attached as an inner exception.
                throw new Exception("An unexpected error occurred while trying to create sxSchedDaily object." + Environment.NewLine + ex.Message);
            }
        }
        public sxSchedDaily(DateTime t1, DateTime t2, DateTime t3, DateTime t4, int Increment)
        {
            try
            {
                _lTimes = new List<DateTime>();
                bool bEmpty = (t1 == DateTime.MinValue);
                if (!bEmpty)
                    _lTimes.Add(t1);
                bEmpty = (t2 == DateTime.MinValue);
                if (!bEmpty)
                    _lTimes.Add(t2);
                bEmpty = (t3 == DateTime.MinValue);
                if (!bEmpty)
                    _lTimes.Add(t3);
                bEmpty = (t4 == DateTime.MinValue);
                if (!bEmpty)
                    _lTimes.Add(t4);
                _iIncrement = Increment;
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to create sxSchedDaily object."  + Environment.NewLine  +ex.Message);
            }
        }
        #endregion
        #region Properties
        public List<DateTime> lTimes
        {
            // Returns the stored list itself, so this object sees any change a caller makes to it.
            get { return _lTimes; }
        }
        public int iIncrement
        {
            get { return _iIncrement; }
        }
        #endregion
    }
}
