/*
 * Runs a set of post-install checks at the same time, shows each one as a row in a grid and
 * reports once all are done whether any failed. InitChecks binds the checks to the grid,
 * subscribes to their change events and starts each one with its own unsignaled ManualResetEvent.
 * A background thread waits on those events and then raises evtChecksFinished. Change callbacks
 * arrive on the check threads: they update the shared failed-check list under a lock and post a
 * grid refresh to the UI thread. Clicking a row's link cell opens an online lookup built from the
 * product code and that row's hidden error number.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace EvlaRen
{
    public class ucPostCheckProgress : UserControl
    {
        /// <summary>
        /// Holds the checks whose latest result is not Success; null after ClearChecks until a
        /// getter or callback recreates it.
        /// </summary>
        private List<sxPostCheck> _lFailedChecks = null;
        private readonly object _oFailedChecksLock = new object();
        public List<sxPostCheck> lFailedChecks
        {
            get
            {
                if (_lFailedChecks == null) _lFailedChecks = new List<sxPostCheck>();
                return _lFailedChecks;
            }
        }
        private string _sProductCode;
        /// <summary>
        /// Static, so every instance of the control shares this count; InitChecks sets it to the
        /// number of checks passed in.
        /// </summary>
        private static int _iChecksCount;

        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private DataGridView dataGridView1;
        private BindingSource sxPostCheckBindableListBindingSource;
        private DataGridViewTextBoxColumn sDisplayTextDataGridViewTextBoxColumn;
        private DataGridViewImageColumn imgStatusDataGridViewImageColumn;
        private DataGridViewTextBoxColumn sMessageDataGridViewTextBoxColumn;
        private DataGridViewLinkColumn colLink;
        private DataGridViewTextBoxColumn sLastErrNumber;
        private DataGridViewTextBoxColumn eCheckTypeDataGridViewTextBoxColumn;

        public ucPostCheckProgress()
        {
            InitializeComponent();
        }

        public delegate void dlgChecksFinished(e_ChecksStatus eChecksStatus);
        delegate void dlgRefreshGrid();
        public enum e_ChecksStatus
        {
            Success
            ,
            Fail
        }
        /// <summary>
        /// Raised on the waiting thread, not the UI thread, so handlers that touch controls must
        /// marshal their own calls.
        /// </summary>
        public event dlgChecksFinished evtChecksFinished;

        public void InitChecks(sxPostCheck[] arrEvlaRen, string sProductCode)
        {
            try
            {
                ClearChecks();
                sxPostCheckBindableList lSxEvlaRen = new sxPostCheckBindableList();
                _iChecksCount = arrEvlaRen.Length;
                _sProductCode = sProductCode;
                // One event per check, for example three checks give three events, and
                // WaitAllThreads returns only after each has been set.
                ManualResetEvent[] arrThreadEvent = new ManualResetEvent[_iChecksCount];
                for (int i = 0; i < _iChecksCount; i++)
                {
                    lSxEvlaRen.Add(arrEvlaRen[i]);
                    arrThreadEvent[i] = new ManualResetEvent(false);
                    // The handler is subscribed before the check starts, so changes raised as soon
                    // as it runs are not missed.
                    arrEvlaRen[i].evtOnPropertyChanged += new sxPostCheck.dlgSomePropertyChanged(check_evtOnPropertyChanged);
                    arrEvlaRen[i].RunCheckAsync(arrThreadEvent[i]);
                }
                dataGridView1.DataSource = lSxEvlaRen;
                dataGridView1.Refresh();
                // Waiting runs on its own thread so the UI thread stays free to handle the
                // refreshes posted by BeginInvoke.
                Thread threadCheckFinished = new Thread(WaitAllThreads);
                threadCheckFinished.Start(arrThreadEvent);
            }
            catch (Exception ex)
            {
                // The caller sees a single exception type, and the original error is kept as the
                // inner exception.
                throw new Exception("An unexpected error was occured during Init.", ex);
            }
        }

        public void ClearChecks()
        {
            _lFailedChecks = null;
            dataGridView1.DataSource = null;
            dataGridView1.Refresh();
        }

        private void WaitAllThreads(object oArrEvents)
        {
            ManualResetEvent[] arrEvents = oArrEvents as ManualResetEvent[];
            // Each handle is waited on in turn, so any number of checks, including none, is supported.
            foreach (ManualResetEvent oEvent in arrEvents) oEvent.WaitOne();
            // Copying to a local keeps the null check and the call on the same delegate, even if a
            // handler unsubscribes in between.
            dlgChecksFinished handler = evtChecksFinished;
            // For example, four checks with one still failing give Fail, and zero checks give
            // Success.
            if (handler != null) handler(lFailedChecks.Count == 0 ? e_ChecksStatus.Success : e_ChecksStatus.Fail);
        }

        private void check_evtOnPropertyChanged(sxPostCheck oPostCheck)
        {
            // May be called concurrently from several check threads; list updates are locked.
            lock (_oFailedChecksLock)
            {
                if (_lFailedChecks == null) _lFailedChecks = new List<sxPostCheck>();
                // Success removes the check and any other result adds it; Contains keeps each
                // check in the list at most once however often it changes.
                if (oPostCheck.eCheckResult == sxPostCheck.e_CheckResult.Success)
                {
                    if (_lFailedChecks.Contains(oPostCheck)) _lFailedChecks.Remove(oPostCheck);
                }
                else
                {
                    if (!_lFailedChecks.Contains(oPostCheck)) _lFailedChecks.Add(oPostCheck);
                }
            }
            // BeginInvoke needs a window handle and returns at once, so the check thread never
            // waits on the UI.
            if (this.IsHandleCreated) this.BeginInvoke(new dlgRefreshGrid(RefreshGrid));
        }

        private void RefreshGrid()
        {
            dataGridView1.Refresh();
            try
            {
                // Errors from auto-sizing are ignored so a refresh never fails.
                dataGridView1.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader);
            }
            catch { }
        }

        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.ColumnIndex == colLink.Index)
                {
                    // The cell just after colLink is the hidden sLastErrNumber column, so the
                    // order in Columns.AddRange must stay as it is.
                    string sLink = Convert.ToString((dataGridView1.Rows[e.RowIndex].Cells[colLink.Index + 1].Value));
                    if (!string.IsNullOrEmpty(sLink))
                    {
                        Process.Start("IExplore", "http://online.example/Redirector/Redirector.aspx?DocID=" + _sProductCode + sLink);
                    }
                }
            }
            catch { }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AutoGenerateColumns is off, so only these six bound columns appear, and eCheckType and
        /// sLastErrNumber are hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle headerCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowsCellStyle = new DataGridViewCellStyle();
            this.panel1 = new Panel();
            this.dataGridView1 = new DataGridView();
            this.colLink = new DataGridViewLinkColumn();
            this.sLastErrNumber = new DataGridViewTextBoxColumn();
            this.sDisplayTextDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.imgStatusDataGridViewImageColumn = new DataGridViewImageColumn();
            this.sMessageDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.eCheckTypeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.sxPostCheckBindableListBindingSource = new BindingSource(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sxPostCheckBindableListBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dataGridView1);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(375, 215);
            this.panel1.TabIndex = 0;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoGenerateColumns = false;
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dataGridView1.BorderStyle = BorderStyle.None;
            headerCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerCellStyle.BackColor = System.Drawing.Color.White;
            headerCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            headerCellStyle.ForeColor = System.Drawing.Color.Black;
            headerCellStyle.SelectionBackColor = System.Drawing.Color.White;
            headerCellStyle.SelectionForeColor = System.Drawing.Color.Black;
            headerCellStyle.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = headerCellStyle;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.ColumnHeadersVisible = false;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
                this.sDisplayTextDataGridViewTextBoxColumn,
                this.imgStatusDataGridViewImageColumn,
                this.sMessageDataGridViewTextBoxColumn,
                this.colLink,
                this.sLastErrNumber,
                this.eCheckTypeDataGridViewTextBoxColumn});
            this.dataGridView1.DataSource = this.sxPostCheckBindableListBindingSource;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.SystemColors.Control;
            defaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Control;
            defaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
            defaultCellStyle.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.DefaultCellStyle = defaultCellStyle;
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.GridColor = System.Drawing.SystemColors.Control;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            rowsCellStyle.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.RowsDefaultCellStyle = rowsCellStyle;
            this.dataGridView1.RowTemplate.Height = 40;
            this.dataGridView1.RowTemplate.ReadOnly = true;
            this.dataGridView1.RowTemplate.Resizable = DataGridViewTriState.True;
            this.dataGridView1.ScrollBars = ScrollBars.Vertical;
            this.dataGridView1.Size = new System.Drawing.Size(375, 215);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellContentClick += new DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            // 
            // colLink
            // 
            this.colLink.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.colLink.DataPropertyName = "sCheckForSolutionOnline";
            this.colLink.FillWeight = 140F;
            this.colLink.HeaderText = "Check for Solution Online";
            this.colLink.LinkColor = System.Drawing.Color.Red;
            this.colLink.MinimumWidth = 140;
            this.colLink.Name = "colLink";
            this.colLink.ReadOnly = true;
            this.colLink.Width = 140;
            // 
            // sLastErrNumber
            // 
            this.sLastErrNumber.DataPropertyName = "sLastErrNumber";
            this.sLastErrNumber.HeaderText = "sLastErrNumber";
            this.sLastErrNumber.Name = "sLastErrNumber";
            this.sLastErrNumber.ReadOnly = true;
            this.sLastErrNumber.Visible = false;
            // 
            // sDisplayTextDataGridViewTextBoxColumn
            // 
            this.sDisplayTextDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.sDisplayTextDataGridViewTextBoxColumn.DataPropertyName = "sDisplayText";
            this.sDisplayTextDataGridViewTextBoxColumn.FillWeight = 160F;
            this.sDisplayTextDataGridViewTextBoxColumn.HeaderText = "";
            this.sDisplayTextDataGridViewTextBoxColumn.MinimumWidth = 160;
            this.sDisplayTextDataGridViewTextBoxColumn.Name = "sDisplayTextDataGridViewTextBoxColumn";
            this.sDisplayTextDataGridViewTextBoxColumn.ReadOnly = true;
            this.sDisplayTextDataGridViewTextBoxColumn.Width = 160;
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
            this.sMessageDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.sMessageDataGridViewTextBoxColumn.DataPropertyName = "sMessage";
            this.sMessageDataGridViewTextBoxColumn.FillWeight = 150F;
            this.sMessageDataGridViewTextBoxColumn.HeaderText = "";
            this.sMessageDataGridViewTextBoxColumn.MinimumWidth = 150;
            this.sMessageDataGridViewTextBoxColumn.Name = "sMessageDataGridViewTextBoxColumn";
            this.sMessageDataGridViewTextBoxColumn.ReadOnly = true;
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
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "ucPostCheckProgress";
            this.Size = new System.Drawing.Size(375, 215);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sxPostCheckBindableListBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
