using System;
using System.Windows.Forms;

using CalnoRix;
using CalnoRix.Crypto;
using CalnoRix.DS;

using Microsoft.Win32;

namespace SecReport.Core
{
    #region WS

    namespace WS {
        /// <summary>
        /// Print options mapped to XML elements by XmlSerializer. Strings default to null and flags
        /// to false until set.
        /// </summary>
        public class PrintConfigRetO {
            private string _sColumnsSortExpression = null;
            private string _sSettingsLine = null;
            private bool _bPrintReportSettings_FirstPage = false;
            private bool _bPrintReportSettings_LastPage = false;

            /// <summary>
            /// XmlSerializer needs a public parameterless constructor to create the object while
            /// reading XML.
            /// </summary>
            public PrintConfigRetO() {}

            [System.Xml.Serialization.XmlElement("ColumnsSortExpression")]
            public string sColumnsSortExpression {
                set { _sColumnsSortExpression = value; }
                get { return _sColumnsSortExpression; }
            }

            [System.Xml.Serialization.XmlElement("SettingsLine")]
            public string sSettingsLine {
                set { _sSettingsLine = value; }
                get { return _sSettingsLine; }
            }

            [System.Xml.Serialization.XmlElement("PrintReportSettings_FirstPage")]
            public bool bPrintReportSettings_FirstPage {
                set { _bPrintReportSettings_FirstPage = value; }
                get { return _bPrintReportSettings_FirstPage; }
            }

            [System.Xml.Serialization.XmlElement("PrintReportSettings_LastPage")]
            public bool bPrintReportSettings_LastPage {
                set { _bPrintReportSettings_LastPage = value; }
                get { return _bPrintReportSettings_LastPage; }
            }
        }
    }

    #endregion

    #region sxSecReportImpersonation

    public class sxSecReportImpersonation {

        private string _sFullUserName = null;
        private string _sEncPassword = null;

        #region Properties

            public string sFullUserName {
                set { _sFullUserName = value; }
                get { return _sFullUserName; }
            }

            public string sEncPassword {
                set { _sEncPassword = value; }
                get { return _sEncPassword; }
            }

            public string sDomainName {
                get {
                    try {
                        if (string.IsNullOrEmpty(_sFullUserName)) return string.Empty;
                        if (_sFullUserName.Contains(@"\")) {
                            string[] arrName = _sFullUserName.Split(new char[] { '\\' });
                            return arrName[0];
                        } else if (_sFullUserName.Contains(@"@")) {
                            string[] arrName = _sFullUserName.Split(new char[] { '@' });
                            if (arrName.Length < 2) throw new Exception("arrName length is less than 2"); 
                            return arrName[1];
                        } else return string.Empty;
                    } catch (Exception exp) {
                        throw new Exception("An unexpected error occurred while trying to get domain name.", exp);
                    }
                }
            }

            /// <summary>
            /// Mirrors sDomainName on the other side of the separator: "CORP\jdoe" and "jdoe@corp"
            /// both give "jdoe". With more than one separator, as in "a\b\c", only the first two
            /// pieces are considered, so this returns "b".
            /// </summary>
            public string sShortUserName {
                get {
                    try {
                        if (string.IsNullOrEmpty(_sFullUserName)) return string.Empty;
                        if (_sFullUserName.Contains(@"\")) {
                            string[] arrName = _sFullUserName.Split(new char[] { '\\' });
                            if (arrName.Length < 2) throw new Exception("arrName length is less than 2"); 
                            return arrName[1];
                        } else if (_sFullUserName.Contains(@"@")) {
                            string[] arrName = _sFullUserName.Split(new char[] { '@' });
                            return arrName[0];
                        } else return string.Empty;
                    } catch (Exception exp) {
                        throw new Exception("An unexpected error occurred while trying to get short user name.", exp);
                    }
                }
            }

        #endregion

            /// <summary>
            /// Decrypt runs before IsUserExists's try blocks, so anything it throws reaches the
            /// caller rather than becoming false.
            /// </summary>
            public bool Validate(StringEncryptor oEncryptor) {
                return IsUserExists(this._sFullUserName, oEncryptor.Decrypt(this._sEncPassword));
            }

            /// <summary>
            /// Returns true only if dsUser.ValidatePassword completes without throwing. Every
            /// failure inside the inner block becomes false, including a null name or one with
            /// neither separator. In that last case oUser stays null and the call on it fails.
            /// </summary>
            private bool IsUserExists(string UserName, string Password) {
                try {
                    dsUser oUser = null;
                    try {
                        if (UserName.Contains(@"\")) {
                            string[] arrName = UserName.Split(new char[] { '\\' });
                            // dsUser takes the domain first and the user second, so "CORP\jdoe"
                            // becomes ("CORP", "jdoe").
                            oUser = new dsUser(arrName[0], arrName[1]);
                        } else if (UserName.Contains(@"@")) {
                            string[] arrName = UserName.Split(new char[] { '@' });
                            oUser = new dsUser(arrName[1], arrName[0]);
                        }
                        oUser.ValidatePassword(Password);
                        return true;
                    } catch {
                        return false;
                    }
                } catch (Exception exp) {
                    throw new Exception("An unexpected error occurred while trying to verify if the user " + UserName + " exists.", exp);
                }
            }
    }

    #endregion
}
