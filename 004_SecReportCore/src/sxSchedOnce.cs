/*
 * Holds a one-time schedule as two DateTime values that XmlSerializer writes under the root
 * "SchedOnce" as "Date" and "Time"; no code here combines the two values or trims either one to a
 * date or a time.
 */
using System;
using System.Xml.Serialization;

namespace SecReport.Core
{
    [XmlRoot("SchedOnce")]
    public class sxSchedOnce
    {
        
       
        private DateTime _dtDate;
        private DateTime _tHour;

        [XmlElement("Date")]
        public DateTime dtDate
        {
            get { return _dtDate; }
            set { _dtDate = value; }
        }

        /// <summary>
        /// dtHour is serialised as "Time"; when it is never set, it holds DateTime.MinValue.
        /// </summary>
        [XmlElement("Time")]
        public DateTime dtHour
        {
            get { return _tHour; }
            set { _tHour = value; }
        }

    }
}
