using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CalnoRix.Controls.Schedule;
using CalnoRix.Controls.Schedule.SubControls;
using Xunit;

namespace SecReport.Tests.Controls
{
    // L6: each schedule editor shows the sxSched* data it is given and returns it
    [Collection("WinForms")]
    public class ScheduleEditorTests
    {
        [Fact]
        public void Once_ShowsAndReturnsItsScheduleAndReportsChanges()
        {
            ucOnce oEditor = new ucOnce();
            Form oForm = WinFormsHost.Show(oEditor);
            int iChanged = 0;
            oEditor.evntDataChanged += delegate { iChanged++; };
            oEditor.InitWithData(new sxSchedOnce(new DateTime(2030, 3, 5), new DateTime(1, 1, 1, 14, 30, 0), 15));
            Assert.Equal(new DateTime(2030, 3, 5, 14, 30, 0), oEditor.oOnce.dtTime);
            Assert.True(iChanged > 0);

            // the time picker sits beside its "Time:" label, below the date picker
            Control oTime = oEditor.Controls.Find("dateTimeInputTime", true)[0];
            Assert.Equal(new TableLayoutPanelCellPosition(1, 1), ((TableLayoutPanel)oTime.Parent).GetPositionFromControl(oTime));
            oForm.Close();
        }

        [Fact]
        public void Weekly_ShowsAndReturnsItsDays()
        {
            ucWeekly oEditor = new ucWeekly();
            Form oForm = WinFormsHost.Show(oEditor);
            oEditor.InitWithData(new sxSchedWeekly(1,
                new sxDay(DayOfWeek.Monday, true, new DateTime(2000, 1, 1, 8, 30, 0)),
                new sxDay(DayOfWeek.Thursday, true, new DateTime(2000, 1, 1, 17, 15, 0))));
            List<sxDay> lDays = oEditor.oWeekly.lDays;
            Assert.Equal(new[] { "Monday", "Thursday" }, lDays.Select(d => d.eDay.ToString()));
            Assert.Equal(new[] { "08:30:00", "17:15:00" }, lDays.Select(d => d.sTime));

            oEditor.ClearData();
            Assert.Empty(oEditor.oWeekly.lDays);
            oForm.Close();
        }

        [Fact]
        public void Monthly_ShowsAndReturnsItsDaysAndNeedsATime()
        {
            ucMonthly oEditor = new ucMonthly();
            Form oForm = WinFormsHost.Show(oEditor);
            int iChanged = 0;
            oEditor.evntDataChanged += delegate { iChanged++; };
            oEditor.InitWithData(new sxSchedMonthly(new List<int> { 1, 15, 31 }, new DateTime(2000, 1, 1, 6, 45, 0), 1));
            sxSchedMonthly oMonthly = oEditor.oMonthly;
            Assert.Equal(new[] { 1, 15, 31 }, oMonthly.lDays);
            Assert.Equal("06:45:00", oMonthly.sTime);
            Assert.True(iChanged >= 4);

            oEditor.ClearData();
            Exception ex = Assert.ThrowsAny<Exception>(() => oEditor.oMonthly);
            Assert.Equal("Time was not inserted.", ex.Message);
            Assert.ThrowsAny<Exception>(() => oEditor.InitWithData(new sxSchedMonthly(new List<int> { 32 }, DateTime.Now, 1)));
            oForm.Close();
        }

        [Fact]
        public void Validate_RoundsTheTimeUpToTheIncrement()
        {
            ucOnce oEditor = new ucOnce();
            Form oForm = WinFormsHost.Show(oEditor);
            oEditor.iIncrement = 15;
            oEditor.InitWithData(new sxSchedOnce(new DateTime(2030, 3, 5), new DateTime(1, 1, 1, 9, 50, 0), 15));
            oEditor.Validate();
            Assert.Equal(new DateTime(2030, 3, 5, 10, 0, 0), oEditor.oOnce.dtTime);
            oForm.Close();
        }
    }
}
