/*
 * Collects a one-time schedule from two pickers, one showing the date as day/month/year and one
 * showing the time as hours:minutes, and hands both values with the minute increment to
 * sxSchedOnce through oOnce. The time picker's Validating handler, which Validate also calls,
 * moves the minutes forward until they are a multiple of the increment, so iIncrement should be
 * set before validating or reading oOnce. InitWithData and ClearData write both pickers, and any
 * value change in either picker raises evntDataChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalnoRix.Controls.Schedule.SubControls
{
    /// <summary>
    /// Describes a user control that is used when selecting the once schedule type.
    /// </summary>
    internal class ucOnce : UserControl
    {
        private CalnoRix.Controls.Transparent.TransparentTableLayoutPanel tableLayoutPanel1;
        private DevComponents.DotNetBar.LabelX lblDate;
        private DevComponents.DotNetBar.LabelX lblTime;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private ucNullableDateTimePicker dateTimeInputDate;
        private ucNullableDateTimePicker dateTimeInputTime;

        private IContainer components = null;		//Standard, auto generated Container object

        /// <summary>
        /// The default of 1 divides every minute, so rounding does nothing until iIncrement is set;
        /// a value of 0 makes the modulo in the Validating handler throw DivideByZeroException.
        /// </summary>
        private int _iIncrement = 1;		//Used to specify with which increment minutes (in schedule-increments) to schedule start & end times

        /// <summary>
        /// Default ctor.
        /// </summary>
        public ucOnce()
        {
            InitializeComponent();

            // The formats are set after InitializeComponent, so they take the place of whatever
            // the designer set.
            this.dateTimeInputDate.CustomFormat = "dd/MM/yyyy";
            this.dateTimeInputDate.Format = DateTimePickerFormat.Custom;

            this.dateTimeInputTime.CustomFormat = "HH:mm";
            this.dateTimeInputTime.Format = DateTimePickerFormat.Custom;
        }

        /// <summary>
        /// Sets value to use as increment-minutes.
        /// </summary>
        internal int iIncrement
        {
            // Write-only: the increment is only read back inside this control, by oOnce and by the
            // rounding loop.
            set { _iIncrement = value; }
        }

        /// <summary>
        /// Gets the set sxSchedOnce object.
        /// </summary>
        internal sxSchedOnce oOnce
        {
            get
            {
                try
                {
                    // Both full DateTime values go to sxSchedOnce unchanged; no rounding happens
                    // here unless Validate or the Validating event has already run.
                    DateTime date = dateTimeInputDate.Value;
                    DateTime time = dateTimeInputTime.Value;

                    return new sxSchedOnce(date, time, _iIncrement);
                }
                catch (Exception e)
                {
                    // The original exception is not kept as an inner exception; only its message
                    // is copied into the new one.
                    throw new Exception("An unexpected error occurred while trying to create sxSchedOnce object." + Environment.NewLine + e.Message);
                }
            }
        }

        /// <summary>
        /// Rounds the time value up to the next increment.
        /// </summary>
        private void dateTimeInputTime_Validating(object sender, CancelEventArgs e)
        {
            // Steps one minute at a time. With an increment of 15, 09:38 becomes 09:45 and 09:58
            // becomes 10:00, while 09:45 stays as it is. Only the time picker is changed, and its
            // seconds are kept.
            while (dateTimeInputTime.Value.Minute % _iIncrement != 0)
            {
                dateTimeInputTime.Value = dateTimeInputTime.Value.AddMinutes(1);
            }
        }

        /// <summary>
        /// Validates the currently set values using the validate handler.
        /// </summary>
        internal void Validate()
        {
            // A fresh CancelEventArgs is passed, and nothing reads its Cancel flag afterwards.
            dateTimeInputTime_Validating(this, new CancelEventArgs());
        }

        /// <summary>
        /// Populates the control with the values in the given sxSchedOnce object.
        /// </summary>
        internal void InitWithData(sxSchedOnce oOnce)
        {
            // Both pickers get the same full DateTime; the date picker shows its date part and the
            // time picker its hours and minutes.
            this.dateTimeInputDate.Value = oOnce.dtTime;
            this.dateTimeInputTime.Value = oOnce.dtTime;
        }

        /// <summary>
        /// Clears all values.
        /// </summary>
        internal void ClearData()
        {
            // DateTime.MinValue is the cleared state; each assignment can raise ValueChanged and
            // so evntDataChanged.
            this.dateTimeInputTime.Value = DateTime.MinValue;
            this.dateTimeInputDate.Value = DateTime.MinValue;
        }

        private void dateTimeInputDate_ValueChanged(object sender, EventArgs e)
        {
            // Raised with null event args, so handlers must not read e.
            if (evntDataChanged != null)
                evntDataChanged(this, null);
        }

        private void dateTimeInputTime_ValueChanged(object sender, EventArgs e)
        {
            if (evntDataChanged != null)
                evntDataChanged(this, null);
        }

        public event System.EventHandler evntDataChanged;

        /// <summary>
        /// Overrides dispose.
        /// </summary>
        /// <param name="disposing">True iff disposing.</param>
        protected override void Dispose(bool disposing)
        {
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
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new CalnoRix.Controls.Transparent.TransparentTableLayoutPanel(this.components);
            this.dateTimeInputTime = new ucNullableDateTimePicker();
            this.dateTimeInputDate = new ucNullableDateTimePicker();
            this.lblDate = new DevComponents.DotNetBar.LabelX();
            this.lblTime = new DevComponents.DotNetBar.LabelX();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 44F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 169F));
            this.tableLayoutPanel1.Controls.Add(this.dateTimeInputTime, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.dateTimeInputDate, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblDate, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblTime, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(213, 76);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // dateTimeInputTime
            // 
            this.dateTimeInputTime.Location = new System.Drawing.Point(47, 33);
            this.dateTimeInputTime.Name = "dateTimeInputTime";
            this.dateTimeInputTime.ShowUpDown = true;
            this.dateTimeInputTime.Size = new System.Drawing.Size(163, 20);
            this.dateTimeInputTime.TabIndex = 5;
            this.dateTimeInputTime.Value = new System.DateTime(2009, 5, 28, 9, 38, 52, 862);
            this.dateTimeInputTime.ValueChanged += new System.EventHandler(this.dateTimeInputTime_ValueChanged);
            this.dateTimeInputTime.Validating += new System.ComponentModel.CancelEventHandler(this.dateTimeInputTime_Validating);
            // 
            // dateTimeInputDate
            // 
            this.dateTimeInputDate.Location = new System.Drawing.Point(47, 3);
            this.dateTimeInputDate.Name = "dateTimeInputDate";
            this.dateTimeInputDate.Size = new System.Drawing.Size(163, 20);
            this.dateTimeInputDate.TabIndex = 4;
            this.dateTimeInputDate.Value = new System.DateTime(2009, 5, 28, 9, 38, 52, 862);
            this.dateTimeInputDate.ValueChanged += new System.EventHandler(this.dateTimeInputDate_ValueChanged);
            // 
            // lblDate
            // 
            this.lblDate.BackgroundStyle.Class = "";
            this.lblDate.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblDate.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblDate.Location = new System.Drawing.Point(3, 3);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(38, 20);
            this.lblDate.TabIndex = 0;
            this.lblDate.Text = "Date:";
            // 
            // lblTime
            // 
            this.lblTime.BackgroundStyle.Class = "";
            this.lblTime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblTime.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTime.Location = new System.Drawing.Point(3, 33);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(38, 20);
            this.lblTime.TabIndex = 3;
            this.lblTime.Text = "Time:";
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx1.Controls.Add(this.tableLayoutPanel1);
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(213, 76);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 1;
            // 
            // ucOnce
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panelEx1);
            this.Name = "ucOnce";
            this.Size = new System.Drawing.Size(213, 76);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panelEx1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
