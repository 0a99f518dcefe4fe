/*
 * Holds one entry for a list of reports to compare against: either a real saved report, described
 * by id, issue time, issuer and file name, or a placeholder that carries only a message kind. The
 * report constructor sets the placeholder kind to None. The placeholder constructor marks the
 * entry with int.MinValue as its id, and ToString turns either form into its display text.
 */
using System;

namespace SecReportViewer
{
    public class CompareWithComboItem
    {
        #region CONSTS
        private const string CONST_NoReports = "(no reports to compare)";
        private const string CONST_SelectFromlistBelow = "Select report from list below";
        #endregion

        #region DataMembers
        private string _sFileName;
        private string _sIssuedBy;
        private int _iReportId;
        private DateTime _dtIssuedOn;
        private e_DummyTooltipType _eDummyTooltipType;
        #endregion

        #region PublicProperties
        public string sFileName
        {
            get { return _sFileName; }
            set { _sFileName = value; }
        }

        public string sIssuedBy
        {
            get { return _sIssuedBy; }
            set { _sIssuedBy = value; }
        }

        public int iReportId
        {
            get { return _iReportId; }
            set { _iReportId = value; }
        }

        public DateTime dtIssuedOn
        {
            get { return _dtIssuedOn; }
            set { _dtIssuedOn = value; }
        }

        public e_DummyTooltipType eDummyTooltipType
        {
            get { return _eDummyTooltipType; }
            set { _eDummyTooltipType = value; }
        }
        #endregion

        #region PublicMethods
        public CompareWithComboItem(int iReportId, DateTime dtIssuedOn, string sIssuedBy, string sFileName)
        {
            this.iReportId = iReportId;
            this.dtIssuedOn = dtIssuedOn;
            this.sIssuedBy = sIssuedBy;
            this.eDummyTooltipType = e_DummyTooltipType.None;
            this.sFileName = sFileName;
        }

        /// <summary>
        /// Placeholder entry: int.MinValue in iReportId is the marker that ToString checks, and the
        /// report fields stay at their minimum or null.
        /// </summary>
        public CompareWithComboItem(e_DummyTooltipType e_DummyTooltipType)
        {
            this.iReportId = int.MinValue;
            this.dtIssuedOn = DateTime.MinValue;
            this.sIssuedBy = null;
            this.eDummyTooltipType = e_DummyTooltipType;
            this.sFileName = null;
        }

        public override string ToString()
        {
            string sResult = string.Empty;
            // Any entry whose id is int.MinValue is shown as a placeholder, whichever constructor
            // made it; a placeholder of kind None yields an empty string.
            if (iReportId == int.MinValue)
            {
                if (eDummyTooltipType == e_DummyTooltipType.NoReports)
                    sResult = CONST_NoReports;
                else if (eDummyTooltipType == e_DummyTooltipType.SelectFromlistBelow)
                    sResult = CONST_SelectFromlistBelow;
            }
            else
            {
                // Day/month/year with 24-hour time; in a custom format the '/' and ':' become the
                // current culture's date and time separators.
                sResult = dtIssuedOn.ToString("dd/MM/yyyy HH:mm:ss");
            }
            return sResult;
        }
        #endregion

        public enum e_DummyTooltipType { None, NoReports, SelectFromlistBelow };
    }
}
