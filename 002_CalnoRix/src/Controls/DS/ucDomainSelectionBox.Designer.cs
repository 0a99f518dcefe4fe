using System.Windows.Forms;

namespace CalnoRix.Controls.DS
{
    partial class ucDomainSelectionBox
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.pnlBKG = new DevComponents.DotNetBar.PanelEx();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.pnlBKG.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBKG
            // 
            this.pnlBKG.CanvasColor = System.Drawing.SystemColors.Control;
            this.pnlBKG.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.pnlBKG.Controls.Add(this.flowLayoutPanel1);
            this.pnlBKG.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBKG.Location = new System.Drawing.Point(0, 0);
            this.pnlBKG.Name = "pnlBKG";
            this.pnlBKG.Size = new System.Drawing.Size(252, 165);
            this.pnlBKG.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.pnlBKG.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.pnlBKG.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.pnlBKG.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.pnlBKG.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.pnlBKG.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.pnlBKG.Style.GradientAngle = 90;
            this.pnlBKG.TabIndex = 0;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(252, 165);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // ucDomainSelectionBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.pnlBKG);
            this.Name = "ucDomainSelectionBox";
            this.Size = new System.Drawing.Size(252, 165);
            this.pnlBKG.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        private DevComponents.DotNetBar.PanelEx pnlBKG;
        private FlowLayoutPanel flowLayoutPanel1;
        #endregion
    }
}
