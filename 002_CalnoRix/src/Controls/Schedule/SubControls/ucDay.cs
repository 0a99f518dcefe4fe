/*
 * A user control for one weekday of a schedule: a checkbox labelled with the day's abbreviation
 * enables an HH:mm time picker. Checking the box sets the time to now. Unchecking disables the
 * picker and resets it to DateTime.MinValue, and every time change raises evntDataChanged.
 * Validation moves the minutes up to a multiple of the configured increment, and oDay packs the
 * day, check state and time into an sxDay.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalnoRix.Controls.Transparent;

namespace CalnoRix.Controls.Schedule.SubControls
{
    internal class ucDay : System.Windows.Forms.UserControl
    {
        #region controls
        private System.ComponentModel.IContainer components = null;



        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Designer stuff
        private CalnoRix.Controls.Transparent.TransparentTableLayoutPanel tableLayoutPanel1;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkDay;
        private ucNullableDateTimePicker dateTimeInput1;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new CalnoRix.Controls.Transparent.TransparentTableLayoutPanel(this.components);
            this.dateTimeInput1 = new CalnoRix.Controls.Schedule.SubControls.ucNullableDateTimePicker();
            this.chkDay = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.dateTimeInput1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.chkDay, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(154, 31);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // dateTimeInput1
            // 
            this.dateTimeInput1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dateTimeInput1.Location = new System.Drawing.Point(58, 3);
            this.dateTimeInput1.Name = "dateTimeInput1";
            this.dateTimeInput1.ShowUpDown = true;
            this.dateTimeInput1.Size = new System.Drawing.Size(93, 20);
            this.dateTimeInput1.TabIndex = 4;
            this.dateTimeInput1.Value = new System.DateTime(2009, 5, 28, 9, 38, 52, 862);
            this.dateTimeInput1.ValueChanged += new System.EventHandler(this.dateTimeInput1_ValueChanged);
            this.dateTimeInput1.Validating += new System.ComponentModel.CancelEventHandler(this.dateTimeInput1_Validating);
            // 
            // chkDay
            // 
            this.chkDay.BackgroundStyle.Class = "";
            this.chkDay.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.chkDay.Dock = System.Windows.Forms.DockStyle.Top;
            this.chkDay.Location = new System.Drawing.Point(3, 3);
            this.chkDay.Name = "chkDay";
            this.chkDay.Size = new System.Drawing.Size(49, 23);
            this.chkDay.TabIndex = 1;
            this.chkDay.Text = "Day:";
            this.chkDay.CheckedChanged += new System.EventHandler(this.chkDay_CheckedChanged);
            // 
            // ucDay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ucDay";
            this.Size = new System.Drawing.Size(154, 31);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #region evnts
        public event EventHandler evntDataChanged;
        #endregion evnt
        /// <summary>
        /// The minute step used by validation. The default of 1 accepts every minute. A value of 0
        /// makes the modulo in the validation handler throw DivideByZeroException.
        /// </summary>
        private int _iIncrement = 1;
        public ucDay()
        {
            InitializeComponent();
            dateTimeInput1.CustomFormat = "HH:mm";
            dateTimeInput1.Format = DateTimePickerFormat.Custom;            
            dateTimeInput1.Enabled = false;
        }
        internal void Init(DayOfWeek eDay, int Increment)
        {
            _eDay = eDay;
            // Uses the first three letters of the enum name; DayOfWeek.Monday gives "Mon".
            chkDay.Text = eDay.ToString().Substring(0, 3);
            _iIncrement = Increment;
        }

        private void chkDay_CheckedChanged(object sender, EventArgs e)
        {
            if (chkDay.Checked)
            {
                dateTimeInput1.Enabled =true;
                dateTimeInput1.Value = DateTime.Now;
            }
            else
            {
                dateTimeInput1.Enabled = false;
                dateTimeInput1.Value = DateTime.MinValue;
            }
            
           
            if (evntDataChanged != null) evntDataChanged(this, null);
        }
        private void dateTimeInput1_Validating(object sender, CancelEventArgs e)
        {
            // Steps forward one minute at a time until the minute is a multiple of the increment,
            // and each step raises ValueChanged. With an increment of 15, 09:38 becomes 09:45
            // after seven steps.
            while (dateTimeInput1.Value.Minute % _iIncrement != 0)
            {
                dateTimeInput1.Value = dateTimeInput1.Value.AddMinutes(1);
            }
        }
        public sxDay oDay
        {
            get
            {
                DateTime dEventTime;
                // An empty picker text counts as no time and becomes DateTime.MinValue.
                if (String.IsNullOrEmpty(dateTimeInput1.Text))
                    dEventTime = DateTime.MinValue;
                else
                    dEventTime = dateTimeInput1.Value;
                sxDay oDay = new sxDay(_eDay, chkDay.Checked, dEventTime);
                return oDay;
            }
        }

        internal int iIncrements
        {
            set { _iIncrement = value;  }
        }

        public string sText
        {
            set { dateTimeInput1.Text = value; }
        }
        private DayOfWeek _eDay;
        public bool bChecked
        {
            get { return chkDay.Checked; }
        }
        internal int iIncrement
        {
            set
            {
                _iIncrement = value;
            }
        }
        internal void Validate()
        {
            // Applies the same rounding as the picker's Validating event, so it can be forced
            // without the picker losing focus.
            dateTimeInput1_Validating(this, new CancelEventArgs());
        }
        internal void InitWithData(sxDay oDay)
        {
            try
            {
                // Checking the box first enables the picker and sets it to now. The stored time
                // then replaces that, or DateTime.MinValue is used if that assignment throws.
                chkDay.Checked = true;
                try
                {
                    dateTimeInput1.Value = oDay.oTime;
                }
                catch
                {
                    dateTimeInput1.Value = DateTime.MinValue;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("An error occurred while trying to int the data at ucDay.", ex);
            }
        }

        internal void ClearData()
        {
            // Unchecking already resets the picker via chkDay_CheckedChanged. The explicit reset
            // also covers a box that was already unchecked, where no CheckedChanged fires.
            chkDay.Checked = false;
            dateTimeInput1.Value = DateTime.MinValue;

        }

        private void dateTimeInput1_ValueChanged(object sender, EventArgs e)
        {
            if (evntDataChanged != null)
                evntDataChanged(this, null);
        }
    }
}
