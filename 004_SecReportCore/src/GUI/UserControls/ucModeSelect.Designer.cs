namespace SecReport.Core.GUI.UserControls
{
    partial class ucModeSelect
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
            this.optStandAlone = new System.Windows.Forms.RadioButton();
            this.grpSelectMode = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.optWebService = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.txtWSUrl = new System.Windows.Forms.TextBox();
            this.grpSelectMode.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // optStandAlone
            // 
            this.optStandAlone.AutoSize = true;
            this.optStandAlone.Checked = true;
            this.tableLayoutPanel1.SetColumnSpan(this.optStandAlone, 3);
            this.optStandAlone.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optStandAlone.Location = new System.Drawing.Point(11, 23);
            this.optStandAlone.Name = "optStandAlone";
            this.optStandAlone.Size = new System.Drawing.Size(333, 18);
            this.optStandAlone.TabIndex = 0;
            this.optStandAlone.TabStop = true;
            this.optStandAlone.Text = "Stand Alone";
            this.optStandAlone.UseVisualStyleBackColor = true;
            // 
            // grpSelectMode
            // 
            this.grpSelectMode.BackColor = System.Drawing.Color.Transparent;
            this.grpSelectMode.Controls.Add(this.tableLayoutPanel1);
            this.grpSelectMode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpSelectMode.Location = new System.Drawing.Point(0, 0);
            this.grpSelectMode.Name = "grpSelectMode";
            this.grpSelectMode.Padding = new System.Windows.Forms.Padding(5);
            this.grpSelectMode.Size = new System.Drawing.Size(365, 141);
            this.grpSelectMode.TabIndex = 1;
            this.grpSelectMode.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 14F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 287F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel1.Controls.Add(this.optStandAlone, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.optWebService, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.label1, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.txtWSUrl, 3, 4);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(5, 18);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 58F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(355, 118);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // optWebService
            // 
            this.optWebService.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.optWebService, 3);
            this.optWebService.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optWebService.Location = new System.Drawing.Point(11, 55);
            this.optWebService.Name = "optWebService";
            this.optWebService.Size = new System.Drawing.Size(333, 28);
            this.optWebService.TabIndex = 1;
            this.optWebService.Text = "Connected to Web Service";
            this.optWebService.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(25, 86);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 24);
            this.label1.TabIndex = 2;
            this.label1.Text = "URL:";
            // 
            // txtWSUrl
            // 
            this.txtWSUrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtWSUrl.Enabled = false;
            this.txtWSUrl.Location = new System.Drawing.Point(63, 89);
            this.txtWSUrl.Name = "txtWSUrl";
            this.txtWSUrl.Size = new System.Drawing.Size(281, 20);
            this.txtWSUrl.TabIndex = 3;
            this.txtWSUrl.Text = "http://localhost/WSSecReport/SecReportWebSrv.asmx";
            // 
            // ucModeSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpSelectMode);
            this.Name = "ucModeSelect";
            this.Size = new System.Drawing.Size(365, 141);
            this.grpSelectMode.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.RadioButton optStandAlone;
        private System.Windows.Forms.GroupBox grpSelectMode;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.RadioButton optWebService;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtWSUrl;

    }
}
