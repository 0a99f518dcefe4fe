/*
 * Extends frmTemplateBase with pnlCenter, a rounded, Office 2007-styled PanelEx docked to fill the
 * inherited background panel, so subclasses place their content inside it. The designer code
 * suspends layout on the inherited upper bar, status bar and background panel while adding it.
 */
using System.ComponentModel;
using System.Windows.Forms;
using libCalnoRixCommon;
using CalnoRix;
using CalnoRix.Controls;
using DevComponents.DotNetBar;

namespace CalnoRix.Controls
{
    /// <summary>
    /// Template for a base form that extends "frmTemplateBase" and provides a big center pnl. 
    /// </summary>
    public class frmTmpltSinglePanel : frmTemplateBase
    {
        /// <summary>
        /// Protected so subclasses can add their controls to it; it sits inside pnlBKG.
        /// </summary>
        protected PanelEx pnlCenter;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Default ctor.
        /// </summary>
        public frmTmpltSinglePanel()
        {
            // Runs after the base constructor, so pnlBKG already exists when pnlCenter is added to
            // it.
            InitializeComponent();
        }

        /// <summary>
        /// Overrides dispose.
        /// </summary>
        /// <param name="disposing">True iff disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes only this class's own container; base.Dispose handles the inherited parts.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlCenter = new DevComponents.DotNetBar.PanelEx();
            this.pnlUpperBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sxStatusBar1)).BeginInit();
            this.pnlBKG.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBKG
            // 
            this.pnlBKG.Controls.Add(this.pnlCenter);
            // 
            // pnlCenter
            // 
            this.pnlCenter.CanvasColor = System.Drawing.SystemColors.Control;
            this.pnlCenter.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.pnlCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlCenter.Location = new System.Drawing.Point(3, 3);
            this.pnlCenter.Name = "pnlCenter";
            this.pnlCenter.Size = new System.Drawing.Size(631, 309);
            this.pnlCenter.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.pnlCenter.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.pnlCenter.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.pnlCenter.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.pnlCenter.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.pnlCenter.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.pnlCenter.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.pnlCenter.Style.GradientAngle = 90;
            this.pnlCenter.TabIndex = 0;
            // 
            // frmTmpltSinglePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(637, 440);
            this.Name = "frmTmpltSinglePanel";
            this.pnlUpperBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sxStatusBar1)).EndInit();
            this.pnlBKG.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
