/*
 * Converts numeric codes into readable text through fixed lookup tables, one static method per
 * kind of code: operating-system language identifiers, NetBIOS-over-TCP/IP settings, network
 * connection states and domain roles. Each method is a single switch with no shared state,
 * matching the whole value exactly and returning a fixed fallback string for anything unlisted, so
 * the result can be displayed without a null check.
 */
using System;
using System.DirectoryServices;

namespace CalnoRix.WMI
{
    #region wmiCodeConvertors
    class wmiCodeConvertors
    {
        /// <summary>
        /// Values follow the Windows language-identifier layout, primary language in the low 10
        /// bits and sublanguage in the upper 6: 0x0409 and 0x0809 share primary 0x09 and map to
        /// English for the United States and the United Kingdom. Matching is on the whole value,
        /// with no fallback to the primary language, so 0x4409 returns "Unknown" even though 0x0009
        /// is "English". Any input above 0xFFFF, which the UInt32 parameter allows, also returns
        /// "Unknown".
        /// </summary>
        public static string OSLanguage(UInt32 iHexLanguaghCode)
        {
            switch (iHexLanguaghCode)
            {
                // These first three entries have no sublanguage bits set, so they name a language
                // without a region.
                case 0x0001: return "Arabic";
                case 0x0004: return "Chinese";
                case 0x0009: return "English";
                // From here the cases ascend by sublanguage: all 0x04xx codes (sublanguage 1) come
                // first, then 0x08xx, 0x0Cxx and upward in steps of 0x0400; the order has no
                // effect on matching.
                case 0x0401: return "Arabic – Saudi Arabia";
                case 0x0402: return "Bulgarian";
                case 0x0403: return "Catalan";
                case 0x0404: return "Chinese – Taiwan";
                case 0x0405: return "Czech";
                case 0x0406: return "Danish";
                case 0x0407: return "German – Germany";
                case 0x0408: return "Greek";
                case 0x0409: return "English – United States";
                case 0x040A: return "Spanish – Traditional Sort";
                case 0x040B: return "Finnish";
                case 0x040C: return "French – France";
                case 0x040D: return "Hebrew";
                case 0x040E: return "Hungarian";
                case 0x040F: return "Icelandic";
                case 0x0410: return "Italian – Italy";
                case 0x0411: return "Japanese";
                case 0x0412: return "Korean";
                case 0x0413: return "Dutch – Netherlands";
                case 0x0414: return "Norwegian – Bokmal";
                case 0x0415: return "Polish";
                case 0x0416: return "Portuguese – Brazil";
                case 0x0417: return "Rhaeto-Romanic";
                case 0x0418: return "Romanian";
                case 0x0419: return "Russian";
                case 0x041A: return "Croatian";
                case 0x041B: return "Slovak";
                case 0x041C: return "Albanian";
                case 0x041D: return "Swedish";
                case 0x041E: return "Thai";
                case 0x041F: return "Turkish";
                case 0x0420: return "Urdu";
                case 0x0421: return "Indonesian";
                case 0x0422: return "Ukrainian";
                case 0x0423: return "Belarusian";
                case 0x0424: return "Slovenian";
                case 0x0425: return "Estonian";
                case 0x0426: return "Latvian";
                case 0x0427: return "Lithuanian";
                case 0x0429: return "Persion";
                case 0x042A: return "Vietnamese";
                case 0x042D: return "Basque";
                case 0x042E: return "Serbian";
                case 0x042F: return "Macedonian (FYROM)";
                case 0x0430: return "Sutu";
                case 0x0431: return "Tsonga";
                case 0x0432: return "Tswana";
                case 0x0434: return "Xhosa";
                case 0x0435: return "Zulu";
                case 0x0436: return "Afrikaans";
                case 0x0438: return "Faeroese";
                case 0x0439: return "Hindi";
                case 0x043A: return "Maltese";
                case 0x043C: return "Gaelic";
                case 0x043D: return "Yiddish";
                case 0x043E: return "Malay – Malaysia";
                // Start of the second sublanguage block: 0x0801 is primary 0x01, Arabic, with
                // sublanguage 2, one 0x0400 step above 0x0401.
                case 0x0801: return "Arabic – Iraq";
                case 0x0804: return "Chinese – PRC";
                case 0x0807: return "German – Switzerland";
                case 0x0809: return "English – United Kingdom";
                case 0x080A: return "Spanish – Mexico";
                case 0x080C: return "French – Belgium";
                case 0x0810: return "Italian – Switzerland";
                case 0x0813: return "Dutch – Belgium";
                case 0x0814: return "Norwegian – Nynorsk";
                case 0x0816: return "Portuguese – Portugal";
                case 0x0818: return "Romanian – Moldova";
                case 0x0819: return "Russian – Moldova";
                case 0x081A: return "Serbian – Latin";
                case 0x081D: return "Swedish – Finland";
                case 0x0C01: return "Arabic – Egypt";
                case 0x0C04: return "Chinese – Hong Kong SAR";
                case 0x0C07: return "German – Austria";
                case 0x0C09: return "English – Australia";
                case 0x0C0A: return "Spanish – International Sort";
                case 0x0C0C: return "French – Canada";
                case 0x0C1A: return "Serbian – Cyrillic";
                case 0x1001: return "Arabic – Libya";
                case 0x1004: return "Chinese – Singapore";
                case 0x1007: return "German – Luxembourg";
                case 0x1009: return "English – Canada";
                case 0x100A: return "Spanish – Guatemala";
                case 0x100C: return "French – Switzerland";
                case 0x1401: return "Arabic – Algeria";
                case 0x1407: return "German – Liechtenstein";
                case 0x1409: return "English – New Zealand";
                case 0x140A: return "Spanish – Costa Rica";
                case 0x140C: return "French – Luxembourg";
                case 0x1801: return "Arabic – Morocco";
                case 0x1809: return "English – Ireland";
                case 0x180A: return "Spanish – Panama";
                case 0x1C01: return "Arabic – Tunisia";
                // Lowercase hex digits, as in 0x1c09, denote the same value as uppercase ones, so
                // these cases fit the ascending order like any other.
                case 0x1c09: return "English – South Africa";
                case 0x1c0A: return "Spanish – Dominican Republic";
                case 0x2001: return "Arabic – Oman";
                case 0x2009: return "English – Jamaica";
                case 0x200a: return "Spanish – Venezuela";
                case 0x2401: return "Arabic – Yemen";
                case 0x240A: return "Spanish – Colombia";
                case 0x2801: return "Arabic – Syria";
                case 0x2809: return "English – Belize";
                case 0x280A: return "Spanish – Peru";
                case 0x2C01: return "Arabic – Jordan";
                case 0x2C09: return "English – Trinidad";
                case 0x2C0A: return "Spanish – Argentina";
                case 0x3001: return "Arabic – Lebanon";
                case 0x300A: return "Spanish – Ecuador";
                case 0x3401: return "Arabic – Kuwait";
                case 0x340A: return "Spanish – Chile";
                case 0x3801: return "Arabic – U.A.E.";
                case 0x380A: return "Spanish – Uruguay";
                case 0x3C01: return "Arabic – Bahrain";
                case 0x3C0A: return "Spanish – Paraguay";
                case 0x4001: return "Arabic – Qatar";
                case 0x400A: return "Spanish – Bolivia";
                case 0x440A: return "Spanish – El Salvador";
                case 0x480A: return "Spanish – Honduras";
                case 0x4c0A: return "Spanish – Nicaragua";
                case 0x500A: return "Spanish – Puerto Rico";
                // Reached by any code absent from the table, including region variants whose
                // primary language is listed elsewhere.
                default: return "Unknown";
            }
        }

        /// <summary>
        /// Only 0, 1 and 2 have names; the parameter is unsigned, so there are no negative inputs,
        /// and every value from 3 upward returns "N/A".
        /// </summary>
        public static string TcpipNetbiosOptions(UInt32 iCode)
        {
            switch (iCode)
            {
                case 0: return "Defualt";
                case 1: return "Enable";
                case 2: return "Disable";
                default: return "N/A";
            
            }
        }

        /// <summary>
        /// Covers the consecutive range 0 to 12; 13 and above, up to the ushort limit of 65535,
        /// return "Unknown". A caller holding a wider integer must narrow it to ushort first, and
        /// an unchecked cast wraps: (ushort)65538 becomes 2 and reads as "Connected".
        /// </summary>
        public static string  NetConnectionStatus(ushort iCode)
        {
            switch (iCode)
            {
                case 0: return "Disconnected";
                case 1: return "Connecting";
                case 2: return "Connected";
                case 3: return "Disconnecting";
                case 4: return "Hardware not present";
                case 5: return "Hardware disabled";
                case 6: return "Hardware malfunction";
                case 7: return "Media disconnected";
                case 8: return "Authenticating";
                case 9: return "Authentication succeeded";
                case 10: return "Authentication failed";
                case 11: return "Invalid address";
                case 12: return "Credentials required";
                default: return "Unknown";
            }

        }

        /// <summary>
        /// Codes 0 to 5 run from workstations through servers to domain controllers; 6 and above
        /// return "N/A", unlike NetConnectionStatus and OSLanguage, which answer "Unknown", so
        /// callers testing for a fallback string must check the one this method uses.
        /// </summary>
        public static string DomainRole(ushort iCode)
        {
            switch (iCode)
            {
                case 0: return "Stand Alone Workstation";
                case 1: return "Member Workstation";
                case 2: return "Standalone Server";
                case 3: return "Member Server";
                case 4: return "Backup Domain Controller";
                case 5: return "Primary Domain Controller";
                default: return "N/A";
            }
        }

    }
    #endregion
}
