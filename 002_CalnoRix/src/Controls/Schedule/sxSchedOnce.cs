using System;
using System.Windows.Forms;

namespace CalnoRix.Controls.Schedule
{
    /// <summary>
    /// Utility class to help positioning schedule to execute just once.
    /// </summary>
    public class sxSchedOnce
    {
        private DateTime _dateTime;
        private DateTime _dtHour;
        private int _iIncrements;

        public sxSchedOnce(DateTime Date, DateTime Time, int Increments)
        {
            _dateTime = Date;
            _dtHour = Time;
            _iIncrements = Increments;
        }

        /// <summary>
        /// Return the next time to run schedule.
        /// </summary>
        public DateTime dtTime
        {
            get
            {
                // Only the date part of Date and the time of day of Time are used, and
                // milliseconds are dropped. The Kind is left Unspecified, for example 5 Mar plus
                // 14:30:15 gives 5 Mar 14:30:15.
                DateTime _dtTime = new DateTime(_dateTime.Year, _dateTime.Month, _dateTime.Day, _dtHour.TimeOfDay.Hours, _dtHour.TimeOfDay.Minutes, _dtHour.TimeOfDay.Seconds);
                return _dtTime;
            }
        }

        /// <summary>
        /// Get the increments.
        /// </summary>
        public int iIncrement
        {
            get
            {
                // The value is stored as given and is not used in computing dtTime.
                return _iIncrements;
            }
        }
    }
}
