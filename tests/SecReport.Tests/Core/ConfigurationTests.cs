using System;
using System.IO;
using System.Xml.Serialization;
using e_SchedualType = CalnoRix.Controls.Schedule.e_SchedualType;
using SecReport.Core;
using Xunit;

namespace SecReport.Tests.Core
{
    public class ConfigurationTests
    {
        private static readonly DateTime MONDAY_0930 = new DateTime(2026, 12, 14, 9, 30, 0);
        private static readonly DateTime SATURDAY_0930 = new DateTime(2026, 12, 19, 9, 30, 0);

        // B4: a new report is stored in the configuration file and read back with its schedule
        [Fact]
        public void B4_CreateNewReport_SurvivesTheConfigurationFile()
        {
            string sPath = Path.GetTempFileName();
            try
            {
                File.WriteAllText(sPath, new SecReportWSManager().ConfigFileTemplateContent());
                SecReportConfiguration oConfig = (SecReportConfiguration)SecReportConfiguration.Deserialize(sPath);
                Assert.Empty(oConfig.lSecReport);

                oConfig.CreateNewReport();
                oConfig.lSecReport[0].oSchedule.oDaily.lTimes.Add("09:30");
                using (StreamWriter oWriter = new StreamWriter(sPath))
                    new XmlSerializer(typeof(SecReportConfiguration)).Serialize(oWriter, oConfig);

                sxSecReportInstance oReport = ((SecReportConfiguration)SecReportConfiguration.Deserialize(sPath)).lSecReport[0];
                Assert.Equal("New Report", oReport.sReportName);
                Assert.Equal(oConfig.lSecReport[0].sConfigId, oReport.sConfigId);
                Assert.True(oReport.bIncludeSubFolders);
                Assert.True(oReport.bPrintReportSettings_FirstPage);
                Assert.Equal(e_SchedualType.Weekdays, oReport.oSchedule.eSchedType);
                Assert.True(oReport.oSchedule.IsTimeToRun(MONDAY_0930));
                Assert.False(oReport.oSchedule.IsTimeToRun(SATURDAY_0930));
            }
            finally
            {
                File.Delete(sPath);
            }
        }

        [Fact]
        public void EachScheduleTypeFiresAtItsTimes()
        {
            sxSecReportSchedule oSched = new sxSecReportSchedule();
            oSched.oOnce.dtDate = new DateTime(2026, 12, 14);
            oSched.oOnce.dtHour = new DateTime(2000, 1, 1, 9, 30, 0);
            oSched.oDaily.lTimes.Add("09:30");
            oSched.oWeekly = new sxSchedWeekly();
            oSched.oWeekly.lDays.Add(new sxScheduleDay { day = DayOfWeek.Saturday, tTime = "09:30" });
            oSched.oMonthly = new sxSchedMonthly { sTime = "09:30" };
            oSched.oMonthly.lDays.Add(19);

            oSched.eSchedType = e_SchedualType.Once;
            Assert.True(oSched.IsTimeToRun(MONDAY_0930));
            Assert.False(oSched.IsTimeToRun(MONDAY_0930.AddMinutes(1)));
            Assert.False(oSched.IsTimeToRun(MONDAY_0930.AddYears(1)));

            oSched.eSchedType = e_SchedualType.Daily;
            Assert.True(oSched.IsTimeToRun(MONDAY_0930));
            Assert.True(oSched.IsTimeToRun(SATURDAY_0930));
            Assert.False(oSched.IsTimeToRun(MONDAY_0930.AddHours(1)));

            oSched.eSchedType = e_SchedualType.Weekdays;
            Assert.True(oSched.IsTimeToRun(MONDAY_0930.AddDays(4)));
            Assert.False(oSched.IsTimeToRun(SATURDAY_0930));
            Assert.False(oSched.IsTimeToRun(SATURDAY_0930.AddDays(1)));

            oSched.eSchedType = e_SchedualType.Weekly;
            Assert.True(oSched.IsTimeToRun(SATURDAY_0930));
            Assert.False(oSched.IsTimeToRun(MONDAY_0930));

            oSched.eSchedType = e_SchedualType.Monthly;
            Assert.True(oSched.IsTimeToRun(SATURDAY_0930));
            Assert.True(oSched.IsTimeToRun(SATURDAY_0930.AddMonths(1)));
            Assert.False(oSched.IsTimeToRun(MONDAY_0930));

            oSched.oDaily.lTimes.Add("not a time");
            oSched.eSchedType = e_SchedualType.Daily;
            Assert.ThrowsAny<Exception>(() => oSched.IsTimeToRun(MONDAY_0930.AddHours(1)));
        }

        // B5: the impersonation account is checked against the directory (the test domain on
        // loopback); an account the directory does not confirm is refused
        [Fact]
        public void B5_ImpersonationValidate()
        {
            SecReportConfiguration oConfig = new SecReportConfiguration();
            sxSecReportImpersonation oImp = new sxSecReportImpersonation();
            oImp.sFullUserName = @"CORP\alice";
            Assert.Equal("CORP", oImp.sDomainName);
            Assert.Equal("alice", oImp.sShortUserName);
            oImp.sFullUserName = "alice@corp.example";
            Assert.Equal("corp.example", oImp.sDomainName);
            Assert.Equal("alice", oImp.sShortUserName);

            oImp.sEncPassword = oConfig.oSEncryptor.Encrypt("wrong");
            Assert.False(oImp.Validate(oConfig.oSEncryptor));
            oImp.sFullUserName = "alice";
            Assert.False(oImp.Validate(oConfig.oSEncryptor));
        }
    }
}
