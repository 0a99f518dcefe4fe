/*
 * Lets the user choose stand-alone or web-service mode and enter a service URL; the constructor
 * sets the start state and the two properties read the choice back.
 */
using System.Windows.Forms;

namespace SecReport.Core.GUI.UserControls
{
    public partial class ucModeSelect : UserControl
    {
        public ucModeSelect(bool bStandAlone, string sWSUrl)
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);

            optStandAlone.Checked = bStandAlone;
            optWebService.Checked = !bStandAlone;
            txtWSUrl.Text = sWSUrl;            
            // The URL box is enabled only while the web-service option is checked.
            txtWSUrl.DataBindings.Add("Enabled", optWebService, "Checked");
        }

        public bool bStandAlone
        {
            get
            {
                return optStandAlone.Checked;
            }
        }
        
        public string sWSUrl
        {
            get
            {
                return txtWSUrl.Text;
            }
        }
    }
}
