/*
 * A monthly scheduling panel holds a time of day, set in an HH:mm up-down picker, and one check
 * box for each day of the month. The day boxes are built on Load, so InitWithData and the oMonthly
 * getter rely on Load having run. Each box change and each time change raises evntDataChanged.
 * When the picker validates, or when Validate is called, the time is rounded up to a multiple of
 * the step set through iIncrement.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalnoRix.Controls.Schedule.SubControls
{
    internal class ucMonthly : System.Windows.Forms.UserControl
    {
        #region Events
        /// <summary>
        /// Raised with null EventArgs on every change, so ClearData or InitWithData raise it once
        /// for each box they change.
        /// </summary>
        public event System.EventHandler evntDataChanged;
        #endregion
        #region Private members
        private System.ComponentModel.IContainer components = null;
        private CalnoRix.Controls.Transparent.TransparentTableLayoutPanel tableLayoutPanel1;
        private DevComponents.DotNetBar.LabelX lblTime;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        /// <summary>
        /// Minute step used for rounding the time; the default of 1 accepts every minute, and it
        /// must be nonzero because it is a modulo divisor.
        /// </summary>
        private int _iIncrement = 1;
        private CalnoRix.Controls.Schedule.SubControls.ucNullableDateTimePicker dateTimeInputTime;
        #endregion

        #region Ctor's
        public ucMonthly()
        {
            this.InitializeComponent();
            dateTimeInputTime.CustomFormat = "HH:mm";
            dateTimeInputTime.Format = DateTimePickerFormat.Custom;
        }
        #endregion
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new CalnoRix.Controls.Transparent.TransparentTableLayoutPanel(this.components);
            this.dateTimeInputTime = new CalnoRix.Controls.Schedule.SubControls.ucNullableDateTimePicker();
            this.lblTime = new DevComponents.DotNetBar.LabelX();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.dateTimeInputTime, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblTime, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(313, 252);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // dateTimeInputTime
            // 
            this.dateTimeInputTime.Checked = false;
            this.dateTimeInputTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dateTimeInputTime.Location = new System.Drawing.Point(63, 3);
            this.dateTimeInputTime.Name = "dateTimeInputTime";
            this.dateTimeInputTime.ShowUpDown = true;
            this.dateTimeInputTime.Size = new System.Drawing.Size(94, 20);
            this.dateTimeInputTime.TabIndex = 5;
            this.dateTimeInputTime.Value = new System.DateTime(2009, 5, 28, 9, 38, 52, 862);
            this.dateTimeInputTime.ValueChanged += new System.EventHandler(this.dateTimeInputTime_ValueChanged);
            this.dateTimeInputTime.Validating += new System.ComponentModel.CancelEventHandler(this.dateTimeInputTime_Validating);
            // 
            // lblTime
            // 
            this.lblTime.BackgroundStyle.Class = "";
            this.lblTime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblTime.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTime.Location = new System.Drawing.Point(3, 3);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(54, 23);
            this.lblTime.TabIndex = 0;
            this.lblTime.Text = "Time:";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.flowLayoutPanel1, 3);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 33);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(307, 216);
            this.flowLayoutPanel1.TabIndex = 3;
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx1.Controls.Add(this.tableLayoutPanel1);
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(313, 252);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 1;
            // 
            // ucMonthly
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelEx1);
            this.Name = "ucMonthly";
            this.Size = new System.Drawing.Size(313, 252);
            this.Load += new System.EventHandler(this.ucMonthly_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panelEx1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Properties
        /// <summary>
        /// Reads the days in control order, so with boxes 3 and 15 checked the list is {3, 15}, and
        /// packs them with the time and step.
        /// </summary>
        internal sxSchedMonthly oMonthly
        {
            get 
            {
                List<int> lDays = new List<int>();
                foreach (Control oCtrl in flowLayoutPanel1.Controls)
                {
                    CheckBox chk = oCtrl as CheckBox;
                    if (chk.Checked)
                        lDays.Add(Convert.ToInt32(chk.Text));
                }
                // bEmpty is true when the picker has text, so the exception below is thrown only
                // when the text is empty.
                bool bEmpty = !string.IsNullOrEmpty(dateTimeInputTime.Text);
                if (!bEmpty)
                    throw new Exception("Time was not inserted.");
                DateTime oTime = dateTimeInputTime.Value;
                sxSchedMonthly oMonthly = new sxSchedMonthly(lDays, oTime, _iIncrement);
                return oMonthly;
            }
        }

        internal int iIncrement
        {
            set { _iIncrement = value; }
        }
        #endregion

        /// <summary>
        /// Moves the time forward one minute at a time until its minute is a multiple of
        /// _iIncrement, e.g. 09:38 with a step of 15 becomes 09:45; each step raises ValueChanged.
        /// </summary>
        private void dateTimeInputTime_Validating(object sender, CancelEventArgs e)
        {
            while ((dateTimeInputTime.Value.Minute % _iIncrement) != 0)
            {
                dateTimeInputTime.Value = dateTimeInputTime.Value.AddMinutes(1);
            }
        }

        private void ucMonthly_Load(object sender, EventArgs e)
        {
            // Adds boxes 1 to 31 in order, so day d is always at index d - 1, which InitWithData
            // relies on.
            for (int i = 1; i < 32; i++)
            {
                CheckBox chk = new CheckBox();
                chk.CheckedChanged += new EventHandler(chk_CheckedChanged);
                chk.Text = i.ToString();
                chk.Name = "chk" + i.ToString();
                chk.Width = 55;
                chk.Height = 24;
                flowLayoutPanel1.Controls.Add(chk);
            }
        }

        /// <summary>
        /// Fire an event for whenever the a checkbox is checked
        /// </summary>
        /// <param name="sender">-</param>
        /// <param name="e">-</param>
        private void chk_CheckedChanged(object sender, EventArgs e)
        {
            if (evntDataChanged != null)
                evntDataChanged(this, null);
        }

        /// <summary>
        /// Runs the same rounding as the picker's Validating handler, for callers that read
        /// oMonthly without the picker losing focus.
        /// </summary>
        internal void Validate()
        {
            dateTimeInputTime_Validating(this, new CancelEventArgs());
        }

        internal void InitWithData(sxSchedMonthly oMonthly)
        {
            try
            {
                dateTimeInputTime.Value = oMonthly.oTime;
                foreach (int iDate in oMonthly.lDays)
                {
                    bool bValidDate = (iDate <= 31);
                    if (!bValidDate)
                        throw new Exception("Values must be between 1 to 31 (actual value: " + iDate.ToString());
                    // Before Load has added the boxes this index is out of range, and the error is
                    // rethrown below with the original as its inner exception.
                    CheckBox chk = flowLayoutPanel1.Controls[iDate - 1] as CheckBox;
                    chk.Checked = true;
                }
            }
            catch (Exception f)
            {
                throw new Exception("An error occurred while trying to init for data to ucMonthly", f);
            }            
        }

        internal void ClearData()
        {
            foreach (Control oCtrl in flowLayoutPanel1.Controls)
            {
                if (oCtrl is CheckBox)
                {
                    CheckBox chk = oCtrl as CheckBox;
                    chk.Checked = false;
                }
            }
            dateTimeInputTime.Value = DateTime.MinValue;
        }

        /// <summary>
        /// Fires the event for whenever the value was changed
        /// </summary>
        /// <param name="sender">-</param>
        /// <param name="e">-</param>
        private void dateTimeInputTime_ValueChanged(object sender, EventArgs e)
        {
            if (evntDataChanged != null)
                evntDataChanged(this, null);
        }
    }
}
