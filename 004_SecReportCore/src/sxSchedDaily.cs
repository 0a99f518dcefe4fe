/*
 * Holds a list of time strings that XmlSerializer maps to a SchedDaily root with a Times array of
 * Item elements.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace SecReport.Core
{
    [XmlRoot("SchedDaily")]
    public class sxSchedDaily
    {
        private List<string> _lTimes;

        [XmlArray("Times")]
        [XmlArrayItem("Item")]
        public List<string> lTimes
        {
            get
            {
                // Created on first read, so the getter never returns null, even after null was
                // assigned through the setter.
                if (_lTimes == null)  _lTimes = new List<string>();
                return _lTimes;
            }
            set
            {
                _lTimes = value;
            }
        }
    }
}
