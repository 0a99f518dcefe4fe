using System;
using System.Collections;
using System.Windows.Forms;
using CalnoRix.Controls;
using CalnoRix.Controls.DS;
using CalnoRix.Controls.Templates;
using CalnoRix.DS;

namespace CalnoRixExample
{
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

            using (frmTmpltSinglePanel oForm = new frmTmpltSinglePanel())
            {
                oForm.Text = "CalnoRix form template";
                oForm.ShowDialog();
            }

            // with no domain given the picker looks for one itself; without a directory server it reports none
            ArrayList arlResults;
            DialogResult drPicker = frmDSObjectPicker.SearchAD(null, e_ADType.ALL, e_ADType.ALL, true, false, out arlResults);
            Console.WriteLine("Object picker: " + drPicker + ", " + arlResults.Count + " object(s)");
        }
    }
}
