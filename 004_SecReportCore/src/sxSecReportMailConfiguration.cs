using System;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Xml.Serialization;

namespace SecReport.Core
{
    /// <summary>
    /// E-mail settings of one report, serialized with the report. The mail is sent through the SMTP
    /// server of the configuration (oSMTPConfig), with its credentials when a user name is set.
    /// </summary>
    public class sxSecReportMailConfiguration
    {
        private string _sTo;
        private string _sSubject;
        private string _sBodyMail;

        public sxSecReportMailConfiguration()
        { }

        /// <summary>
        /// Recipients, separated by ',' or ';'.
        /// </summary>
        [XmlElement("To")]
        public string sTo
        {
            get { return _sTo; }
            set { _sTo = value; }
        }

        [XmlElement("Subject")]
        public string sSubject
        {
            get { return _sSubject; }
            set { _sSubject = value; }
        }

        [XmlElement("Body")]
        public string sBodyMail
        {
            get { return _sBodyMail; }
            set { _sBodyMail = value; }
        }

        /// <summary>
        /// Sends the body followed by the link sUrl + sFileName. The XLS and CSV files that the report
        /// exported beside sFileName in sPathForSaving are attached.
        /// </summary>
        public void SendEmail(sxSecReportInstance oReport, string sUrl, string sPathForSaving, string sFileName, SecReportConfiguration oConfiguration)
        {
            try
            {
                SecReportSMTPConfiguration oSMTP = oConfiguration.oSMTPConfig;
                if (oSMTP == null || string.IsNullOrEmpty(oSMTP.sServerName))
                    throw new Exception("No SMTP server is configured.");

                using (MailMessage oMessage = new MailMessage())
                {
                    oMessage.From = new MailAddress(oSMTP.sSenderEmail);
                    foreach (string sAddress in Convert.ToString(_sTo).Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                        oMessage.To.Add(sAddress.Trim());
                    oMessage.Subject = string.IsNullOrEmpty(_sSubject) ? "SecReport: " + oReport.sReportName : _sSubject;
                    oMessage.Body = _sBodyMail + Environment.NewLine + sUrl + sFileName;
                    oMessage.Priority = (oSMTP.ePriority == e_Priority.High) ? MailPriority.High : (oSMTP.ePriority == e_Priority.Low) ? MailPriority.Low : MailPriority.Normal;

                    if (oReport.bExportToFile)
                    {
                        string sExportPath = sPathForSaving + "\\" + Path.GetFileNameWithoutExtension(sFileName);
                        if (oReport.bExportToXLS && File.Exists(sExportPath + ".XLS")) oMessage.Attachments.Add(new Attachment(sExportPath + ".XLS"));
                        if (oReport.bExportToCSV && File.Exists(sExportPath + ".CSV")) oMessage.Attachments.Add(new Attachment(sExportPath + ".CSV"));
                    }

                    using (SmtpClient oClient = new SmtpClient(oSMTP.sServerName))
                    {
                        if (!string.IsNullOrEmpty(oSMTP.sPort)) oClient.Port = Convert.ToInt32(oSMTP.sPort);
                        // The stored password is encrypted with the configuration's encryptor.
                        if (!string.IsNullOrEmpty(oSMTP.sUserName))
                            oClient.Credentials = new NetworkCredential(oSMTP.sUserName,
                                string.IsNullOrEmpty(oSMTP.sEncPassword) ? string.Empty : oConfiguration.oSEncryptor.Decrypt(oSMTP.sEncPassword),
                                oSMTP.sDomainName);
                        oClient.Send(oMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to send email for report: " + oReport.sReportName, ex);
            }
        }
    }
}
