/*
 * Holds a weekly schedule as a list of days, which XmlSerializer writes as repeated Days elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SecReport.Core
{
    public class sxSchedWeekly
    {
	    private List<sxScheduleDay> _lDays;

	    [XmlElement("Days")]
        public List<sxScheduleDay> lDays
	    {
            // Created on first read, so a null assignment still yields an empty list.
            get { if (_lDays == null) _lDays = new List<sxScheduleDay>(); return _lDays; }
            set { _lDays = value; }
	    }
    }
}
