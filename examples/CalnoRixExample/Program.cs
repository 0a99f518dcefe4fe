using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using CalnoRix.Controls;
using CalnoRix.Controls.DS;
using CalnoRix.Controls.Schedule;
using CalnoRix.Controls.Schedule.SubControls;
using CalnoRix.Controls.Templates;
using CalnoRix.DS;

namespace CalnoRixExample
{
    /// <summary>
    /// A form template (frmTmpltSinglePanel) holding the four schedule editors, each filled with a schedule.
    /// </summary>
    class frmSchedules : frmTmpltSinglePanel
    {
        public frmSchedules()
        {
            Text = "CalnoRix schedule editors";
            TabControl tabs = new TabControl { Dock = DockStyle.Fill };

            ucOnce oOnce = new ucOnce();
            oOnce.InitWithData(new sxSchedOnce(DateTime.Today.AddDays(1), DateTime.Today.AddHours(9), 15));
            ucDay oDay = new ucDay();
            oDay.Init(DayOfWeek.Monday, 15);
            ucWeekly oWeekly = new ucWeekly();
            oWeekly.InitWithData(new sxSchedWeekly(15, new sxDay(DayOfWeek.Tuesday, true, DateTime.Today.AddHours(18))));
            ucMonthly oMonthly = new ucMonthly();
            // the day boxes exist once the editor has loaded
            oMonthly.Load += delegate { oMonthly.InitWithData(new sxSchedMonthly(new List<int> { 1, 15 }, DateTime.Today.AddHours(6), 15)); };

            foreach (Control c in new Control[] { oOnce, oDay, oWeekly, oMonthly })
            {
                TabPage page = new TabPage(c.GetType().Name);
                c.Dock = DockStyle.Fill;
                page.Controls.Add(c);
                tabs.TabPages.Add(page);
            }
            pnlCenter.Controls.Add(tabs);
            FormClosing += delegate { Console.WriteLine("Weekly schedule: " + oWeekly.oWeekly.lDays.Count + " day(s)"); };
        }
    }

    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // --auto closes each window after two seconds, so the example also runs unattended (e.g. under Xvfb)
            if (Array.IndexOf(args, "--auto") >= 0)
            {
                Timer oTimer = new Timer { Interval = 2000 };
                oTimer.Tick += delegate { if (Application.OpenForms.Count > 0) Application.OpenForms[Application.OpenForms.Count - 1].Close(); };
                oTimer.Start();
            }

            DialogResult dr = sxMessageBox.ShowMessage("Open the CalnoRix example screens?", "CalnoRix example", "CalnoRixExample",
                eMessageButton.OkCancel, eDefaultButton.OK, eMessageIcon.Question);
            Console.WriteLine("Message box: " + dr);

            using (frmSchedules oForm = new frmSchedules())
                oForm.ShowDialog();

            // with no domain given the picker looks for one itself; without a directory server it reports none
            ArrayList arlResults;
            DialogResult drPicker = frmDSObjectPicker.SearchAD(null, e_ADType.ALL, e_ADType.ALL, true, false, out arlResults);
            Console.WriteLine("Object picker: " + drPicker + ", " + arlResults.Count + " object(s)");
        }
    }
}
