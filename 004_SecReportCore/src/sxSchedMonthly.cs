/*
 * Holds a monthly schedule as a list of day numbers and a time string, serialized to XML as
 * SchedMonthly with Days/Item entries and a Time element.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Metro;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net.Mail;
using System.Xml.Serialization;


namespace SecReport.Core
{
    [XmlRoot("SchedMonthly")]
    public class sxSchedMonthly
    {
        private List<int> _lDays;
        [XmlArrayItem("Item")]
        [XmlArray("Days")]
        public List<int> lDays
        {
            // Creates the list on first read, so callers get an empty list, not null, even after
            // the setter is given null.
            get { if (_lDays == null) _lDays = new List<int>(); return _lDays; }
            set { _lDays = value; }
        }

        [XmlElement("Time")]
        public string sTime { get; set; }

    }
}
