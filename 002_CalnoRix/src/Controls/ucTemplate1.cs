using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace CalnoRix.Controls
{
    /// <summary>
    /// Base user control: a rounded PanelEx (panelEx1) inside a 3-pixel spacing frame; derived
    /// controls put their content in panelEx1.
    /// </summary>
    public class ucTemplate1 : UserControl
    {
        protected sxSpacingFrame sxSpacingFrame1;
        protected PanelEx panelEx1;

        public ucTemplate1()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.sxSpacingFrame1 = new sxSpacingFrame();
            this.panelEx1 = new PanelEx();
            this.sxSpacingFrame1.SuspendLayout();
            this.SuspendLayout();
            this.sxSpacingFrame1.Controls.Add(this.panelEx1);
            this.sxSpacingFrame1.Dock = DockStyle.Fill;
            this.sxSpacingFrame1.Name = "sxSpacingFrame1";
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.Dock = DockStyle.Fill;
            this.panelEx1.Name = "panelEx1";
            this.Controls.Add(this.sxSpacingFrame1);
            this.Name = "ucTemplate1";
            this.sxSpacingFrame1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
