using System;
using System.Linq;
using System.Windows.Forms;

namespace SecReport.Tests.Controls
{
    // Shows controls in a form under Xvfb and answers modal dialogs from a timer.
    internal static class WinFormsHost
    {
        public static Form Show(Control oControl)
        {
            Form oForm = oControl as Form;
            if (oForm == null)
            {
                oForm = new Form { Width = 700, Height = 500 };
                oControl.Dock = DockStyle.Fill;
                oForm.Controls.Add(oControl);
            }
            oForm.Show();
            Application.DoEvents();
            return oForm;
        }

        // Once a form of type T is open, clicks its button with the given text (after fBefore).
        public static Timer Answer<T>(string sButton, Action<T> fBefore = null) where T : Form
        {
            Timer oTimer = new Timer { Interval = 100 };
            oTimer.Tick += delegate
            {
                T oForm = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (oForm == null || !oForm.Visible) return;
                oTimer.Stop();
                if (fBefore != null) fBefore(oForm);
                FindAll(oForm).OfType<Button>().First(b => b.Text == sButton).PerformClick();
            };
            oTimer.Start();
            return oTimer;
        }

        public static System.Collections.Generic.IEnumerable<Control> FindAll(Control oParent)
        {
            foreach (Control c in oParent.Controls)
            {
                yield return c;
                foreach (Control d in FindAll(c)) yield return d;
            }
        }
    }
}
