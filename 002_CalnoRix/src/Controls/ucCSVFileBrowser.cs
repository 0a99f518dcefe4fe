using System;
using System.Text;
using System.Windows.Forms;
using CalnoRix.General;

namespace CalnoRix.Controls
{
    /// <summary>
    /// Picks a CSV file and its encoding and previews the file's rows (first row as headers).
    /// </summary>
    public class ucCSVFileBrowser : UserControl
    {
        private TextBox txtFile;
        private Button btnBrowse;
        private sxEncodingCombo cmbEncoding;
        private sxArrayGrid grdPreview;
        private sxCSVFile _oFile = sxCSVFile.Empty;

        public ucCSVFileBrowser()
        {
            InitializeComponent();
            cmbEncoding.Init();
            cmbEncoding.SelectedIndexChanged += delegate { if (txtFile.Text != "") LoadFile(); };
        }

        /// <summary>
        /// The file loaded last (sxCSVFile.Empty before any).
        /// </summary>
        public sxCSVFile oCSVFile { get { return _oFile; } }

        public string sFileName
        {
            get { return txtFile.Text; }
            set { txtFile.Text = value; LoadFile(); }
        }

        private void LoadFile()
        {
            int iCodePage = cmbEncoding.SelectedCodePage;
            _oFile = new sxCSVFile(txtFile.Text, 0, iCodePage == 0 ? null : Encoding.GetEncoding(iCodePage));
            grdPreview.Init(_oFile.arrFile, true);
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
                if (dlg.ShowDialog(this) == DialogResult.OK) sFileName = dlg.FileName;
            }
        }

        private void InitializeComponent()
        {
            this.txtFile = new TextBox();
            this.btnBrowse = new Button();
            this.cmbEncoding = new sxEncodingCombo();
            this.grdPreview = new sxArrayGrid();
            Panel pnlTop = new Panel();
            this.SuspendLayout();
            pnlTop.Dock = DockStyle.Top;
            pnlTop.Size = new System.Drawing.Size(340, 50);
            this.txtFile.SetBounds(3, 3, 300, 20);
            this.txtFile.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            this.btnBrowse.SetBounds(306, 2, 30, 22);
            this.btnBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnBrowse.Text = "...";
            this.btnBrowse.Click += new EventHandler(btnBrowse_Click);
            this.cmbEncoding.SetBounds(3, 26, 333, 21);
            this.cmbEncoding.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            this.cmbEncoding.DropDownStyle = ComboBoxStyle.DropDownList;
            pnlTop.Controls.AddRange(new Control[] { this.txtFile, this.btnBrowse, this.cmbEncoding });
            this.grdPreview.Dock = DockStyle.Fill;
            this.grdPreview.AllowUserToAddRows = false;
            this.grdPreview.ReadOnly = true;
            this.Controls.Add(this.grdPreview);
            this.Controls.Add(pnlTop);
            this.Name = "ucCSVFileBrowser";
            this.Size = new System.Drawing.Size(340, 250);
            this.ResumeLayout(false);
        }
    }
}
