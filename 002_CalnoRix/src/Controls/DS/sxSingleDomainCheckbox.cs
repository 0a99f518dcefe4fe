/*
 * A panel that pairs a checkbox with a label showing a domain name and icon, and reports its state
 * through one event carrying the label text and the check state. The domain comes from the
 * constructor or from the sDomainName setter, which fetches it from the domain cache. Init then
 * copies the domain's name into the label. A checkbox change and a label click both raise the
 * event.
 */
using System;
using System.Drawing;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace CalnoRix.Controls.DS
{
    public class sxSingleDomainCheckbox : System.Windows.Forms.Panel
    {
        #region evnt
        public event SingleDomainCheckBoxCheckedChanged evntSingleDomainCheckBoxCheckedChanged;
        public delegate void SingleDomainCheckBoxCheckedChanged(string sDomainName, bool bChecked);
        #endregion
        #region Wizard Generated Code
        private DevComponents.DotNetBar.Controls.CheckBoxX chkDomain;
        private DevComponents.DotNetBar.LabelX lblDomain;

        private void InitializeComponent()
        {
            this.chkDomain = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.lblDomain = new DevComponents.DotNetBar.LabelX();
            this.SuspendLayout();
            // 
            // chkDomain
            // 
            this.chkDomain.Dock = System.Windows.Forms.DockStyle.Left;
            this.chkDomain.Location = new System.Drawing.Point(0, 0);
            this.chkDomain.Name = "chkDomain";
            this.chkDomain.Size = new System.Drawing.Size(24, 24);
            this.chkDomain.TabIndex = 0;
            this.chkDomain.CheckedChanged += new System.EventHandler(this.chkDomain_CheckedChanged);
            // 
            // lblDomain
            // 
            this.lblDomain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDomain.Image = global::libCalnoRixCommon.Properties.Resources.ADDomain_16;
            this.lblDomain.Location = new System.Drawing.Point(24, 0);
            this.lblDomain.Name = "lblDomain";
            this.lblDomain.Size = new System.Drawing.Size(96, 24);
            this.lblDomain.TabIndex = 0;
            this.lblDomain.Text = "labelX1";
            this.lblDomain.Click += new System.EventHandler(this.lblDomain_Click);
            // 
            // sxSingleDomainCheckbox
            // 
            this.Controls.Add(this.lblDomain);
            this.Controls.Add(this.chkDomain);
            this.Size = new System.Drawing.Size(120, 24);
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// The field initializer runs before either constructor body. The parameterless constructor
        /// therefore shows the domain GetDomain() returns with no argument, while the other
        /// constructor overwrites it.
        /// </summary>
        private CalnoRix.DS.dsDomain _oDom = CalnoRix.DS.Cache.dsCache.Domains.GetDomain();
        public sxSingleDomainCheckbox(CalnoRix.DS.dsDomain oDom, bool bChecked)
        {
            InitializeComponent();
            _oDom = oDom;
            // Setting Checked fires CheckedChanged, but no subscriber can be attached yet inside
            // the constructor, so the event is not raised.
            this.chkDomain.Checked = bChecked;
            Init();
        }
        public sxSingleDomainCheckbox()
        {
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            // With no domain, the label keeps its designer text.
            if (_oDom != null)
                lblDomain.Text = _oDom.DomainName;
        }
        public bool bChecked
        {
            get { return chkDomain.Checked; }
            set { chkDomain.Checked = value; }
        }
        public string sDomainName
        {
            get { if (_oDom != null && _oDom.DomainName != null) return _oDom.DomainName; else return String.Empty; }
            set
            {
                _oDom = CalnoRix.DS.Cache.dsCache.Domains.GetDomain(value);
                Init();
            }
        }

        public CalnoRix.DS.dsDomain oDom
        {
            get { return _oDom; }
        }

        private void chkDomain_CheckedChanged(object sender, EventArgs e)
        {
            if (evntSingleDomainCheckBoxCheckedChanged != null)
                evntSingleDomainCheckBoxCheckedChanged(lblDomain.Text, chkDomain.Checked);
        }

        /// <summary>
        /// A label click does not toggle the checkbox. It only raises the event again with the
        /// unchanged state.
        /// </summary>
        private void lblDomain_Click(object sender, EventArgs e)
        {
            if (evntSingleDomainCheckBoxCheckedChanged != null)
                evntSingleDomainCheckBoxCheckedChanged(lblDomain.Text, chkDomain.Checked);
        }
    }
}
