using System;

namespace CalnoRix.DS
{
    /// <summary>
    /// One configuration parameter, stored as the line "name=value;value" (a parameter with no
    /// values is stored as "name=NULL").
    /// </summary>
    public class dsADGeneralConfigParam
    {
        private string _sParamName;
        private string[] _arrParamValues;
        private string _sLastError;

        /// <summary>
        /// For the XML serializer.
        /// </summary>
        public dsADGeneralConfigParam()
        {
        }

        /// <summary>
        /// Reads a stored line; a text without '=' is taken as the name of a parameter with no
        /// values. A line that cannot be read leaves the reason in sLastError.
        /// </summary>
        public dsADGeneralConfigParam(string sLine)
        {
            try
            {
                int iSep = sLine.IndexOf(dsADGeneralConfig.PARAM_SEPERATOR);
                if (iSep < 0)
                {
                    _sParamName = sLine;
                    _arrParamValues = new string[0];
                    return;
                }
                if (iSep == 0)
                    throw new Exception("The parameter has no name.");
                _sParamName = sLine.Substring(0, iSep);
                string sValues = sLine.Substring(iSep + 1);
                _arrParamValues = sValues == "NULL" ? new string[0] : sValues.Split(dsADGeneralConfig.VALUE_SEPERATOR);
            }
            catch (Exception exp)
            {
                _sLastError = "Cannot read the configuration parameter '" + sLine + "': " + exp.Message;
            }
        }

        public string sParamName
        {
            get { return _sParamName; }
            set { _sParamName = value; }
        }

        public string[] arrParamValues
        {
            get { return _arrParamValues; }
            set { _arrParamValues = value; }
        }

        public string sLastError
        {
            get { return _sLastError; }
        }
    }
}
