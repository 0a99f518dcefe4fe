namespace CalnoRix.Controls.Schedule.SubControls
{
    partial class ucWeekly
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
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new CalnoRix.Controls.Transparent.TransparentTableLayoutPanel(this.components);
            this.dateTimeInputAll = new CalnoRix.Controls.Schedule.SubControls.ucNullableDateTimePicker();
            this.lblSetForAll = new DevComponents.DotNetBar.LabelX();
            this.btnApply = new DevComponents.DotNetBar.ButtonX();
            this.ucDaySunday = new CalnoRix.Controls.Schedule.SubControls.ucDay();
            this.ucDayMonday = new CalnoRix.Controls.Schedule.SubControls.ucDay();
            this.ucDayTuesday = new CalnoRix.Controls.Schedule.SubControls.ucDay();
            this.ucDayWednesday = new CalnoRix.Controls.Schedule.SubControls.ucDay();
            this.ucDayThursday = new CalnoRix.Controls.Schedule.SubControls.ucDay();
            this.ucDayFriday = new CalnoRix.Controls.Schedule.SubControls.ucDay();
            this.ucDaySaturday = new CalnoRix.Controls.Schedule.SubControls.ucDay();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 6;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 65F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 65F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 65F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Controls.Add(this.dateTimeInputAll, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblSetForAll, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnApply, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.ucDaySunday, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.ucDayMonday, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.ucDayTuesday, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.ucDayWednesday, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.ucDayThursday, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.ucDayFriday, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.ucDaySaturday, 4, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(461, 135);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // dateTimeInputAll
            // 
            this.dateTimeInputAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dateTimeInputAll.Location = new System.Drawing.Point(68, 3);
            this.dateTimeInputAll.Name = "dateTimeInputAll";
            this.dateTimeInputAll.ShowUpDown = true;
            this.dateTimeInputAll.Size = new System.Drawing.Size(82, 20);
            this.dateTimeInputAll.TabIndex = 10;
            this.dateTimeInputAll.Value = new System.DateTime(2009, 5, 28, 9, 38, 52, 862);
            // 
            // lblSetForAll
            // 
            // 
            // 
            // 
            this.lblSetForAll.BackgroundStyle.Class = "";
            this.lblSetForAll.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblSetForAll.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSetForAll.Location = new System.Drawing.Point(3, 3);
            this.lblSetForAll.Name = "lblSetForAll";
            this.lblSetForAll.Size = new System.Drawing.Size(59, 14);
            this.lblSetForAll.TabIndex = 0;
            this.lblSetForAll.Text = "Set for all";
            // 
            // btnApply
            // 
            this.btnApply.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnApply.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.btnApply.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnApply.Location = new System.Drawing.Point(156, 3);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(59, 24);
            this.btnApply.TabIndex = 2;
            this.btnApply.Text = "Apply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click_1);
            // 
            // ucDaySunday
            // 
            this.ucDaySunday.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.ucDaySunday, 2);
            this.ucDaySunday.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucDaySunday.Location = new System.Drawing.Point(3, 33);
            this.ucDaySunday.Name = "ucDaySunday";
            this.ucDaySunday.Size = new System.Drawing.Size(147, 24);
            this.ucDaySunday.TabIndex = 3;
            this.ucDaySunday.evntDataChanged += new System.EventHandler(this.ucDaySunday_evntDataChanged);
            // 
            // ucDayMonday
            // 
            this.ucDayMonday.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.ucDayMonday, 2);
            this.ucDayMonday.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucDayMonday.Location = new System.Drawing.Point(3, 63);
            this.ucDayMonday.Name = "ucDayMonday";
            this.ucDayMonday.Size = new System.Drawing.Size(147, 24);
            this.ucDayMonday.TabIndex = 6;
            this.ucDayMonday.evntDataChanged += new System.EventHandler(this.ucDayMonday_evntDataChanged);
            // 
            // ucDayTuesday
            // 
            this.ucDayTuesday.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.ucDayTuesday, 2);
            this.ucDayTuesday.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucDayTuesday.Location = new System.Drawing.Point(3, 93);
            this.ucDayTuesday.Name = "ucDayTuesday";
            this.ucDayTuesday.Size = new System.Drawing.Size(147, 39);
            this.ucDayTuesday.TabIndex = 7;
            this.ucDayTuesday.evntDataChanged += new System.EventHandler(this.ucDayTuesday_evntDataChanged);
            // 
            // ucDayWednesday
            // 
            this.ucDayWednesday.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.ucDayWednesday, 2);
            this.ucDayWednesday.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucDayWednesday.Location = new System.Drawing.Point(156, 33);
            this.ucDayWednesday.Name = "ucDayWednesday";
            this.ucDayWednesday.Size = new System.Drawing.Size(147, 24);
            this.ucDayWednesday.TabIndex = 4;
            this.ucDayWednesday.evntDataChanged += new System.EventHandler(this.ucDayWednesday_evntDataChanged);
            // 
            // ucDayThursday
            // 
            this.ucDayThursday.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.ucDayThursday, 2);
            this.ucDayThursday.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucDayThursday.Location = new System.Drawing.Point(156, 63);
            this.ucDayThursday.Name = "ucDayThursday";
            this.ucDayThursday.Size = new System.Drawing.Size(147, 24);
            this.ucDayThursday.TabIndex = 8;
            this.ucDayThursday.evntDataChanged += new System.EventHandler(this.ucDayThursday_evntDataChanged);
            // 
            // ucDayFriday
            // 
            this.ucDayFriday.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.ucDayFriday, 2);
            this.ucDayFriday.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucDayFriday.Location = new System.Drawing.Point(156, 93);
            this.ucDayFriday.Name = "ucDayFriday";
            this.ucDayFriday.Size = new System.Drawing.Size(147, 39);
            this.ucDayFriday.TabIndex = 9;
            this.ucDayFriday.evntDataChanged += new System.EventHandler(this.ucDayFriday_evntDataChanged);
            // 
            // ucDaySaturday
            // 
            this.ucDaySaturday.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.ucDaySaturday, 2);
            this.ucDaySaturday.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucDaySaturday.Location = new System.Drawing.Point(309, 33);
            this.ucDaySaturday.Name = "ucDaySaturday";
            this.ucDaySaturday.Size = new System.Drawing.Size(149, 24);
            this.ucDaySaturday.TabIndex = 5;
            this.ucDaySaturday.evntDataChanged += new System.EventHandler(this.ucDaySaturday_evntDataChanged);
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx1.Controls.Add(this.tableLayoutPanel1);
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(461, 135);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 1;
            // 
            // ucWeekly
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelEx1);
            this.Name = "ucWeekly";
            this.Size = new System.Drawing.Size(461, 135);
            this.Load += new System.EventHandler(this.ucWeekly_Load_1);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panelEx1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private CalnoRix.Controls.Transparent.TransparentTableLayoutPanel tableLayoutPanel1;
        private DevComponents.DotNetBar.LabelX lblSetForAll;
        private DevComponents.DotNetBar.ButtonX btnApply;
        private ucDay ucDaySunday;
        private ucDay ucDayMonday;
        private ucDay ucDayTuesday;
        private ucDay ucDayWednesday;
        private ucDay ucDayThursday;
        private ucDay ucDayFriday;
        private ucDay ucDaySaturday;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private ucNullableDateTimePicker dateTimeInputAll;
    }
}
