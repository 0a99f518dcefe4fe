/*
 * Carries one identity string, written and read by XML serialization as an Identity element, with
 * no further logic.
 */
using System.Xml;
using System.Xml.Serialization;

namespace SecReport.Core
{
    public class WebReportsActivation
    {
        private string _sIdentity;

        public WebReportsActivation()
        {
        }

        [XmlElement("Identity")]
        public string sIdentity
        {
            get{ return _sIdentity;}
            set { _sIdentity = value; }
        }
    }

}
