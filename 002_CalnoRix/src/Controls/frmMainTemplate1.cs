/*
 * Base window for the program's main forms: an Office 2007 styled form with a ribbon bar in a
 * panel docked at the top and a custom status bar docked at the bottom. The constructor builds
 * these controls, then subscribes to the status bar's about-button event, which starts the process
 * named iexplore with a URL taken from the shared resources library. The controls are protected
 * fields so derived forms can reach them.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using libCalnoRixCommon;

namespace CalnoRix.Controls
{
    public class frmMainTemplate1 : DevComponents.DotNetBar.Office2007Form
    {
        private System.ComponentModel.IContainer components = null;

        public frmMainTemplate1()
        {
            InitializeComponent();
            // This must follow InitializeComponent, since sxStatusBar1 is only created there.
            sxStatusBar1.evntAboutButtonClicked+=new sxStatusBar.dlgAboutButtonClicked(sxStatusBar1_evntAboutButtonClicked);
        }

        private void sxStatusBar1_evntAboutButtonClicked()
        {
            System.Diagnostics.Process myProc = new System.Diagnostics.Process();
            myProc.StartInfo.FileName = "iexplore";
            myProc.StartInfo.Arguments = libCalnoRixCommon.Properties.Resources.sURLCalnoRix;
            myProc.Start();
        }
        protected void MakeBackgroundHoverEnable()
        {
            // InitializeComponent sets this to false, so hover backgrounds stay off unless a
            // derived form calls this.
            ribBarUpper.BackgroundHoverEnabled = true;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMainTemplate1));
            this.buttonItem1 = new DevComponents.DotNetBar.ButtonItem();
            this.ribbonTabItem2 = new DevComponents.DotNetBar.RibbonTabItem();
            this.ribbonTabItem1 = new DevComponents.DotNetBar.RibbonTabItem();
            this.pnlUpperBar = new System.Windows.Forms.Panel();
            this.ribBarUpper = new DevComponents.DotNetBar.RibbonBar();
            this.office2007StartButton1 = new DevComponents.DotNetBar.Office2007StartButton();
            this.sxStatusBar1 = new sxStatusBar();
            this.pnlUpperBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sxStatusBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonItem1
            // 
            this.buttonItem1.ImagePaddingHorizontal = 8;
            this.buttonItem1.Name = "buttonItem1";
            this.buttonItem1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ribbonTabItem2});
            this.buttonItem1.Text = "buttonItem1";
            // 
            // ribbonTabItem2
            // 
            this.ribbonTabItem2.ImagePaddingHorizontal = 8;
            this.ribbonTabItem2.Name = "ribbonTabItem2";
            this.ribbonTabItem2.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ribbonTabItem1});
            this.ribbonTabItem2.Text = "ribbonTabItem2";
            // 
            // ribbonTabItem1
            // 
            this.ribbonTabItem1.Checked = true;
            this.ribbonTabItem1.ImagePaddingHorizontal = 8;
            this.ribbonTabItem1.Name = "ribbonTabItem1";
            this.ribbonTabItem1.Text = "ribbonTabItem1";

            // 
            // pnlUpperBar
            // 
            this.pnlUpperBar.Controls.Add(this.ribBarUpper);
            this.pnlUpperBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlUpperBar.Location = new System.Drawing.Point(0, 0);
            this.pnlUpperBar.Name = "pnlUpperBar";
            this.pnlUpperBar.Padding = new System.Windows.Forms.Padding(3);
            this.pnlUpperBar.Size = new System.Drawing.Size(637, 96);
            this.pnlUpperBar.TabIndex = 7;
            // 
            // ribBarUpper
            // 
            this.ribBarUpper.AutoOverflowEnabled = true;
            this.ribBarUpper.BackgroundHoverEnabled = false;
            this.ribBarUpper.Dock = System.Windows.Forms.DockStyle.Top;
            this.ribBarUpper.ItemSpacing = 5;
            this.ribBarUpper.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.ribBarUpper.Location = new System.Drawing.Point(3, 3);
            this.ribBarUpper.Name = "ribBarUpper";           
            this.ribBarUpper.Size = new System.Drawing.Size(631, 90);
            this.ribBarUpper.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribBarUpper.TabIndex = 7;
            this.ribBarUpper.ThemeAware = true;
            this.ribBarUpper.TitleVisible = false;
            // 
            // office2007StartButton1
            // 
            this.office2007StartButton1.AutoExpandOnClick = true;
            this.office2007StartButton1.CanCustomize = false;
            this.office2007StartButton1.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Image;
            this.office2007StartButton1.Image = ((System.Drawing.Image)(resources.GetObject("office2007StartButton1.Image")));
            this.office2007StartButton1.ImagePaddingHorizontal = 2;
            this.office2007StartButton1.ImagePaddingVertical = 2;
            this.office2007StartButton1.Name = "office2007StartButton1";
            this.office2007StartButton1.ShowSubItems = false;
            this.office2007StartButton1.Text = "&File";
            // 
            // sxStatusBar1
            // 
            this.sxStatusBar1.AccessibleDescription = "DotNetBar Bar ()";
            this.sxStatusBar1.AccessibleName = "DotNetBar Bar";
            this.sxStatusBar1.AccessibleRole = System.Windows.Forms.AccessibleRole.StatusBar;
            this.sxStatusBar1.BarType = DevComponents.DotNetBar.eBarType.StatusBar;
            this.sxStatusBar1.bShowOpacitySlider = true;
            this.sxStatusBar1.bShowProgressBar = true;
            this.sxStatusBar1.bShowCalnoRixButton = true;
            this.sxStatusBar1.bShowThemChooser = true;
            this.sxStatusBar1.bShowWaitingPic = true;
            this.sxStatusBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.sxStatusBar1.GrabHandleStyle = DevComponents.DotNetBar.eGrabHandleStyle.Lines;
            this.sxStatusBar1.ItemSpacing = 5;
            this.sxStatusBar1.Location = new System.Drawing.Point(0, 411);
            this.sxStatusBar1.Name = "sxStatusBar1";
            this.sxStatusBar1.Size = new System.Drawing.Size(637, 29);
            this.sxStatusBar1.Stretch = true;
            this.sxStatusBar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.sxStatusBar1.TabIndex = 8;
            this.sxStatusBar1.TabStop = false;
            this.sxStatusBar1.Text = "sxStatusBar1";
            // 
            // frmMainTemplate1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(125)))), ((int)(((byte)(125)))), ((int)(((byte)(125)))));
            this.BottomLeftCornerSize = 1;
            this.BottomRightCornerSize = 1;
            this.ClientSize = new System.Drawing.Size(637, 440);
            this.Controls.Add(this.sxStatusBar1);
            this.Controls.Add(this.pnlUpperBar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmMainTemplate1";
            this.Text = "Template Form";
            this.TopLeftCornerSize = 1;
            this.TopRightCornerSize = 1;
            this.pnlUpperBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sxStatusBar1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #region Menu and Toolstrip items

                        
        protected ButtonItem buttonItem1;
        protected RibbonTabItem ribbonTabItem2;
        protected RibbonTabItem ribbonTabItem1;
        protected DevComponents.DotNetBar.Office2007StartButton office2007StartButton1;
        protected System.Windows.Forms.Panel pnlUpperBar;
        protected DevComponents.DotNetBar.RibbonBar ribBarUpper;
        protected sxStatusBar sxStatusBar1;
        #endregion
    }
}
