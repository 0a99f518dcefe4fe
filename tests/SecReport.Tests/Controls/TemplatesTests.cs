using System;
using System.Linq;
using System.Windows.Forms;
using CalnoRix.Controls;
using CalnoRix.Controls.Templates;
using Xunit;

namespace SecReport.Tests.Controls
{
    // L7: the message box returns the button pressed; the form templates open
    [Collection("WinForms")]
    public class TemplatesTests
    {
        [Fact]
        public void MessageBox_ReturnsTheButtonPressed()
        {
            string sValue = "test_" + Guid.NewGuid().ToString("N");
            using (WinFormsHost.Answer<sxMessageBox>("No"))
                Assert.Equal(DialogResult.No, sxMessageBox.ShowMessage("Delete?", "Test", sValue, eMessageButton.YesNoCancel, eDefaultButton.Yes, eMessageIcon.Question));
            using (WinFormsHost.Answer<sxMessageBox>("OK"))
                Assert.Equal(DialogResult.OK, sxMessageBox.ShowMessage("Done", "Test", sValue, eMessageButton.OkCancel, eMessageIcon.Information));
            // Closed by its title bar instead of a button, the box answers Cancel, not the last box's answer.
            using (Timer oCloser = new Timer { Interval = 100 })
            {
                oCloser.Tick += delegate
                {
                    sxMessageBox oBox = Application.OpenForms.OfType<sxMessageBox>().FirstOrDefault();
                    if (oBox != null && oBox.Visible) { oCloser.Stop(); oBox.Close(); }
                };
                oCloser.Start();
                Assert.Equal(DialogResult.Cancel, sxMessageBox.ShowMessage("Delete?", "Test", sValue, eMessageButton.YesNoCancel, eDefaultButton.Yes, eMessageIcon.Question));
            }
        }

        [Fact]
        public void MessageBox_DontShowAgainReplaysTheAnswer()
        {
            string sValue = "test_" + Guid.NewGuid().ToString("N");
            using (WinFormsHost.Answer<sxMessageBox>("No", f => ((CheckBox)f.Controls.Find("chkImplementation", true)[0]).Checked = true))
                Assert.Equal(DialogResult.No, sxMessageBox.ShowMessage("Overwrite?", "Test", sValue, true, eMessageButton.YesNo, eMessageIcon.Warning));
            // no dialog this time: the stored answer comes back (a dialog would be answered Yes)
            using (WinFormsHost.Answer<sxMessageBox>("Yes"))
                Assert.Equal(DialogResult.No, sxMessageBox.ShowMessage("Overwrite?", "Test", sValue, true, eMessageButton.YesNo, eMessageIcon.Warning));
            using (WinFormsHost.Answer<sxMessageBox>("Yes"))
                Assert.Equal(DialogResult.Yes, sxMessageBox.ShowMessage("Overwrite?", "Test", sValue, eMessageButton.YesNo, eMessageIcon.Warning));
        }

        [Fact]
        public void Templates_OpenWithTheirStatusBar()
        {
            foreach (Form oForm in new Form[] { new frmTemplateBase(), new frmMainTemplate1(), new frmTmpltSinglePanel() })
            {
                WinFormsHost.Show(oForm);
                sxStatusBar oBar = WinFormsHost.FindAll(oForm).OfType<sxStatusBar>().Single();
                oBar.StartWaiting("Working...");
                oBar.StopWaitingSync("Done", true);
                Assert.Equal("Done", oBar.StatusMessage);
                oForm.Close();
            }
        }
    }
}
