/*
 * Holds an XML-serializable report schedule, made of a schedule kind plus one settings object per
 * kind, and decides whether a given moment is a firing minute. IsTimeToRun switches on the kind
 * and reads only that kind's settings. It compares the day and the hour and minute of the given
 * time with the configured ones, ignoring seconds. Any failure inside the check, such as a null
 * settings object or a time string that cannot be parsed, is rethrown wrapped in a general
 * exception.
 */
using System;

using System.Xml;
using System.Xml.Serialization;

using CalnoRix.Controls.Schedule;

namespace SecReport.Core
{
    public class sxSecReportSchedule
    {
        /// <summary>
        /// Selects which of the settings fields below IsTimeToRun reads; the others are kept but
        /// ignored.
        /// </summary>
        private e_SchedualType   _eSchedType;
        private sxSchedOnce        _oOnce;
        private sxSchedDaily       _oDaily;
        private sxSchedWeekly      _oWeekly;
        private sxSchedMonthly     _oMonthly;

        public sxSecReportSchedule()
        {
        }
        [XmlElement("SchedultType")]
        public e_SchedualType eSchedType
        {
            get { return _eSchedType; }
            set { _eSchedType = value; }
        }
        [XmlElement("Once")]
        public sxSchedOnce oOnce
        {
            get
            {
                // Creates an empty settings object on first read, so this property never returns
                // null; oWeekly and oMonthly do not do this.
                if (_oOnce == null)
                    _oOnce = new sxSchedOnce();
                return _oOnce;
            }
            set { _oOnce = value; }
        }
        [XmlElement("Daily")]
        public sxSchedDaily oDaily
        {
            get
            {
                if (_oDaily == null)
                    _oDaily = new sxSchedDaily();
                return _oDaily;
            }
            set { _oDaily = value; }
        }
        [XmlElement("Weekly")]
        public sxSchedWeekly oWeekly
        {
            get { return _oWeekly; }
            set { _oWeekly = value; }
        }
        [XmlElement("Monthly")]
        public sxSchedMonthly oMonthly
        {
            get { return _oMonthly; }
            set { _oMonthly = value; }
        }
        /// <summary>
        /// Matches to the minute, so every call inside a firing minute returns true. For example, a
        /// daily time of "08:30" matches both 08:30:05 and 08:30:59, and a caller polling more than
        /// once a minute gets true more than once.
        /// </summary>
        public bool IsTimeToRun(DateTime dtNow)// What ever the report schedule is scan for firing day and time 
        {
            try
            {
                // Precision is mandatory for once , daily , weekly , monthly , yearly
                switch(_eSchedType)
                {
                    // Reads the field, not the property, so an unset _oOnce is not created here; a
                    // null throws and comes back wrapped. The day comes from dtDate and the time of
                    // day from dtHour.
                    case    e_SchedualType.Once:
                        if (dtNow.Year == _oOnce.dtDate.Year &&
                            dtNow.Month == _oOnce.dtDate.Month &&
                            dtNow.Day == _oOnce.dtDate.Day &&
                            dtNow.Hour == _oOnce.dtHour.Hour &&
                            dtNow.Minute == _oOnce.dtHour.Minute )
                        return true;
                        break;
                    case    e_SchedualType.Daily:
                        // Each entry is parsed only for its hour and minute; the first match
                        // returns true.
                        foreach (string sTime in _oDaily.lTimes)
                        {
                            DateTime dtOnce = Convert.ToDateTime(sTime);
                            if (dtNow.Hour == dtOnce.Hour &&
                                dtNow.Minute == dtOnce.Minute)
                                return true;
                        }
                        break;

                    // Weekdays fires Monday to Friday at the daily times.
                    case    e_SchedualType.Weekdays:
                        if (dtNow.DayOfWeek == DayOfWeek.Saturday || dtNow.DayOfWeek == DayOfWeek.Sunday)
                            break;
                        goto case e_SchedualType.Daily;

                    case    e_SchedualType.Weekly:
                        // Each weekly entry pairs a weekday with its own time, so one day can have
                        // several entries; a null _oWeekly throws and is wrapped below.
                        foreach (sxScheduleDay oDay in _oWeekly.lDays )
                        {
                            if (oDay.day == dtNow.DayOfWeek)
                            {
                                DateTime dtOnce = Convert.ToDateTime(oDay.tTime);
                                if (dtNow.Hour == dtOnce.Hour &&
                                    dtNow.Minute == dtOnce.Minute)
                                    return true;
                            }
                        }
                        break;
                        

                    case    e_SchedualType.Monthly:
                        // lDays holds days of the month, and all of them share the single sTime.
                        // With lDays {1, 15} and sTime "09:00", it fires on the 1st and the 15th
                        // from 09:00:00 to 09:00:59.
                        if (_oMonthly.lDays.Contains(dtNow.Day))
                        {
                            DateTime dtOnce = Convert.ToDateTime(_oMonthly.sTime);
                            if (dtNow.Hour == dtOnce.Hour &&
                                dtNow.Minute == dtOnce.Minute)
                                return true;
                        }
                        break; 

                    case    e_SchedualType.Yearly:
                        break; 


                    default:
                        break;
                }
                return false;
            }
            catch (Exception _e)
            {
                // The caught exception is kept as InnerException, so the actual cause stays
                // available to callers.
                throw new Exception("An unexpected error occurred while trying to check if is time to run", _e);
            }
        }
    }

}
