/*
 * Holds one weekday with a time and a selected flag for schedule settings. A day whose time is
 * DateTime.MinValue is never selected, whatever flag is passed.
 */
using System;

namespace CalnoRix.Controls.Schedule
{
    /// <summary>
    /// Represente Day
    /// </summary>
    public class sxDay
    {
        private DayOfWeek _eDay;
        private bool _bSelected;
        private DateTime _oTime;

        /// <summary>
        /// init constructor
        /// </summary>
        public sxDay(DayOfWeek eDay, bool bSelected, DateTime oTime)
        {
            _eDay = eDay;
            _oTime = oTime;
            //make sense
            if (_oTime == DateTime.MinValue)
                _bSelected = false;
            else
                _bSelected = bSelected;
        }

        public DayOfWeek eDay
        {
            get { return _eDay; }
        }
        public DateTime oTime
        {
            get { return _oTime; }
        }
        internal bool bSelected
        {
            get { return _bSelected; }
        }
        /// <summary>
        /// Only the time of day, as TimeSpan text such as 08:30:00; the date part is dropped.
        /// </summary>
        public string sTime
        {
            get { return _oTime.TimeOfDay.ToString(); }
        }
    }
}
