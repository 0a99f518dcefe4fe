/*
 * Keeps a weekly schedule: the passed days flagged bSelected, in their given order, plus an
 * increment stored unchanged.
 */
using System.Collections.Generic;


namespace CalnoRix.Controls.Schedule
{
    public class sxSchedWeekly
    {
        private List<sxDay> _lDays;
        private int _iIncrement;
        public sxSchedWeekly(int Increment, params sxDay[] Days)
        {
            // Created before the loop, since the loop adds through lDays, which returns this same
            // list.
            _lDays = new List<sxDay>();
            foreach (sxDay oD in Days)
            {
                if (oD.bSelected)
                    lDays.Add(oD);
            }
            _iIncrement = Increment;
        }

        public List<sxDay> lDays
        {
            get
            {
                return _lDays;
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
