namespace EvlaRen
{
    partial class ucPostCheckProgress
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.sDisplayTextDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.imgStatusDataGridViewImageColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.sMessageDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.eCheckTypeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sxPostCheckBindableListBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sxPostCheckBindableListBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dataGridView1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(375, 215);
            this.panel1.TabIndex = 0;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AutoGenerateColumns = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCellsExceptHeader;
            this.dataGridView1.BackgroundColor = System.Drawing.Color.White;
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.ColumnHeadersVisible = false;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.sDisplayTextDataGridViewTextBoxColumn,
            this.imgStatusDataGridViewImageColumn,
            this.sMessageDataGridViewTextBoxColumn,
            this.eCheckTypeDataGridViewTextBoxColumn});
            this.dataGridView1.DataSource = this.sxPostCheckBindableListBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.GridColor = System.Drawing.Color.White;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.dataGridView1.Size = new System.Drawing.Size(375, 215);
            this.dataGridView1.TabIndex = 0;
            // 
            // sDisplayTextDataGridViewTextBoxColumn
            // 
            this.sDisplayTextDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.sDisplayTextDataGridViewTextBoxColumn.DataPropertyName = "sDisplayText";
            this.sDisplayTextDataGridViewTextBoxColumn.FillWeight = 200F;
            this.sDisplayTextDataGridViewTextBoxColumn.HeaderText = "";
            this.sDisplayTextDataGridViewTextBoxColumn.MinimumWidth = 200;
            this.sDisplayTextDataGridViewTextBoxColumn.Name = "sDisplayTextDataGridViewTextBoxColumn";
            this.sDisplayTextDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // imgStatusDataGridViewImageColumn
            // 
            this.imgStatusDataGridViewImageColumn.DataPropertyName = "imgStatus";
            this.imgStatusDataGridViewImageColumn.HeaderText = "";
            this.imgStatusDataGridViewImageColumn.MinimumWidth = 30;
            this.imgStatusDataGridViewImageColumn.Name = "imgStatusDataGridViewImageColumn";
            this.imgStatusDataGridViewImageColumn.ReadOnly = true;
            this.imgStatusDataGridViewImageColumn.Width = 30;
            // 
            // sMessageDataGridViewTextBoxColumn
            // 
            this.sMessageDataGridViewTextBoxColumn.DataPropertyName = "sMessage";
            this.sMessageDataGridViewTextBoxColumn.HeaderText = "";
            this.sMessageDataGridViewTextBoxColumn.MinimumWidth = 150;
            this.sMessageDataGridViewTextBoxColumn.Name = "sMessageDataGridViewTextBoxColumn";
            this.sMessageDataGridViewTextBoxColumn.ReadOnly = true;
            this.sMessageDataGridViewTextBoxColumn.Width = 150;
            // 
            // eCheckTypeDataGridViewTextBoxColumn
            // 
            this.eCheckTypeDataGridViewTextBoxColumn.DataPropertyName = "eCheckType";
            this.eCheckTypeDataGridViewTextBoxColumn.HeaderText = "eCheckType";
            this.eCheckTypeDataGridViewTextBoxColumn.Name = "eCheckTypeDataGridViewTextBoxColumn";
            this.eCheckTypeDataGridViewTextBoxColumn.ReadOnly = true;
            this.eCheckTypeDataGridViewTextBoxColumn.Visible = false;
            this.eCheckTypeDataGridViewTextBoxColumn.Width = 5;
            // 
            // sxPostCheckBindableListBindingSource
            // 
            this.sxPostCheckBindableListBindingSource.DataSource = typeof(sxPostCheckBindableList);
            // 
            // ucPostCheckProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "ucPostCheckProgress";
            this.Size = new System.Drawing.Size(375, 215);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sxPostCheckBindableListBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.BindingSource sxPostCheckBindableListBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn sDisplayTextDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewImageColumn imgStatusDataGridViewImageColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sMessageDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn eCheckTypeDataGridViewTextBoxColumn;
    }
}
