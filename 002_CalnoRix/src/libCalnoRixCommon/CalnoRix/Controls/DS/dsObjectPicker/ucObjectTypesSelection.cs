/*
 * Shows six rows (Users, Computers, Groups, Containers, OUs, Other Types), each a checkbox beside
 * an icon and label, and maps them to and from e_ADType flag masks. One mask enables rows and,
 * when hiding is on, decides which rows are visible; a second mask sets the checkboxes. Setting
 * eTypesEnabled or bHideDisabledTypes re-applies the rows at once, while reading eTypesChecked
 * rebuilds a mask from the boxes as they stand, so user clicks show up there. Each helper touches
 * designer controls, so it must run after InitializeComponent.
 */
using System;
using System.Windows.Forms;
using System.DirectoryServices;
using CalnoRix.DS;

namespace libCalnoRixCommon.CalnoRix.Controls.DS.dsObjectPicker
{
    /// <summary>
    /// user control containing buttons for Object types (Users,Computers,Groups,Containers etc)
    /// </summary>
    public partial class ucObjectTypesSelection : UserControl
    {
        /// <summary>
        /// When true, rows whose type is not enabled are hidden instead of only greyed out.
        /// </summary>
        private bool _bHideDisabledTypes;
        private e_ADType _eTypesEnabled;
        /// <summary>
        /// Holds only the last mask assigned; reading eTypesChecked goes to the checkboxes, not to
        /// this field.
        /// </summary>
        private e_ADType _eTypesChecked;

        /// <summary>
        /// The fields keep their defaults, so each row's enabled and checked state follows from the
        /// default e_ADType value; ShowHideDisabledTypes is not called, so every panel stays
        /// visible as designed.
        /// </summary>
        public ucObjectTypesSelection()
        {
            InitializeComponent();
            EnableDisable();
            CheckUnCheck();
            
        }

        public ucObjectTypesSelection(e_ADType eTypesEnabled,e_ADType eTypesSelected, bool bHideDisabledTypes)
        {
            // The fields are set before the helpers run because each helper reads them, and the
            // controls must exist before any helper runs.
            InitializeComponent();
            _eTypesEnabled = eTypesEnabled;
            _eTypesChecked = eTypesSelected;
            _bHideDisabledTypes = bHideDisabledTypes;
            EnableDisable();
            CheckUnCheck();
            ShowHideDisabledTypes();
            
        }

        private void ShowHideDisabledTypes()
        {
            // Example, with each type a distinct bit: with hiding on and eTypesEnabled =
            // eObj_Users | eObj_Groups, only the Users and Groups rows stay visible and the flow
            // panel closes up over the rest; with hiding off all six show, four of them greyed out
            // by EnableDisable. A mask equal to eObj_AllTypes shows every row without testing
            // bits.
            if(_bHideDisabledTypes && (_eTypesEnabled != e_ADType.eObj_AllTypes))
            {
                pnlObjectTypeContainer.Visible = (eTypesEnabled & e_ADType.eObj_Container) == e_ADType.eObj_Container;
                pnlObjectTypesComputers.Visible =(eTypesEnabled & e_ADType.eObj_Computers) == e_ADType.eObj_Computers;
                pnlObjectTypesGroups.Visible= (eTypesEnabled & e_ADType.eObj_Groups) == e_ADType.eObj_Groups;
                pnlObjectTypesOthers.Visible=(eTypesEnabled & e_ADType.eObj_Others) == e_ADType.eObj_Others;
                pnlObjectTypesOU.Visible= (eTypesEnabled & e_ADType.eObj_OrganisationalUnit) == e_ADType.eObj_OrganisationalUnit;
                pnlObjectTypeUsers.Visible= (eTypesEnabled & e_ADType.eObj_Users) == e_ADType.eObj_Users;
            }
            else
            {
                pnlObjectTypeContainer.Visible = true;
                pnlObjectTypesComputers.Visible =true;
                pnlObjectTypesGroups.Visible= true;
                pnlObjectTypesOthers.Visible=true;
                pnlObjectTypesOU.Visible= true;
                pnlObjectTypeUsers.Visible= true;
            }

        }

        private void EnableDisable()
        {
            // A row is enabled only when every bit of its type flag is in the mask; label and
            // checkbox are switched together, and Checked is left as it is.
            lblObjectTypeContainer.Enabled= (eTypesEnabled & e_ADType.eObj_Container) == e_ADType.eObj_Container;
            chkObjectTypeContainer.Enabled= (eTypesEnabled & e_ADType.eObj_Container)== e_ADType.eObj_Container;
            lblObjectTypesComputers.Enabled= (eTypesEnabled & e_ADType.eObj_Computers) == e_ADType.eObj_Computers;
            chkObjectTypesComputer.Enabled= (eTypesEnabled & e_ADType.eObj_Computers) == e_ADType.eObj_Computers;
            lblObjectTypesGroups.Enabled= (eTypesEnabled & e_ADType.eObj_Groups) == e_ADType.eObj_Groups;
            chkObjectTypesGroups.Enabled= (eTypesEnabled & e_ADType.eObj_Groups) == e_ADType.eObj_Groups;            
            lblObjectTypesOUs.Enabled= (eTypesEnabled & e_ADType.eObj_OrganisationalUnit) == e_ADType.eObj_OrganisationalUnit;
            chkObjectTypesOU.Enabled= (eTypesEnabled & e_ADType.eObj_OrganisationalUnit) == e_ADType.eObj_OrganisationalUnit;
            lblObjectTypesUsers.Enabled= (eTypesEnabled & e_ADType.eObj_Users) == e_ADType.eObj_Users;
            chkObjectTypeUsers.Enabled= (eTypesEnabled & e_ADType.eObj_Users) == e_ADType.eObj_Users;
            lblObjectTypesOthers.Enabled= (eTypesEnabled & e_ADType.eObj_Others) == e_ADType.eObj_Others;
            chkObjectTypesOthers.Enabled= (eTypesEnabled & e_ADType.eObj_Others) == e_ADType.eObj_Others;
        }

        private void CheckUnCheck()
        {
            // Each box is assigned, not just turned on, so a type missing from the mask clears its
            // box.
            chkObjectTypeContainer.Checked= (_eTypesChecked & e_ADType.eObj_Container) == e_ADType.eObj_Container;
            chkObjectTypesComputer.Checked= (_eTypesChecked & e_ADType.eObj_Computers) == e_ADType.eObj_Computers;
            chkObjectTypesGroups.Checked= (_eTypesChecked & e_ADType.eObj_Groups) == e_ADType.eObj_Groups;
            chkObjectTypesOU.Checked= (_eTypesChecked & e_ADType.eObj_OrganisationalUnit) == e_ADType.eObj_OrganisationalUnit;
            chkObjectTypeUsers.Checked= (_eTypesChecked & e_ADType.eObj_Users) == e_ADType.eObj_Users;
            chkObjectTypesOthers.Checked= (_eTypesChecked & e_ADType.eObj_Others) == e_ADType.eObj_Others;
        }

        private e_ADType GetChecked()
        {
            // Starts from eObj_Unknown and ORs in the flag of each checked box, so with nothing
            // checked the result is eObj_Unknown. Because EnableDisable leaves Checked alone, a
            // checked box in a disabled or hidden row still adds its flag.
            e_ADType eReturn= e_ADType.eObj_Unknown;
            if (chkObjectTypeContainer.Checked)
                eReturn|= (e_ADType.eObj_Container);
            if (chkObjectTypesComputer.Checked)
                eReturn = eReturn | (e_ADType.eObj_Computers);
            if (chkObjectTypesGroups.Checked)
                eReturn = eReturn | (e_ADType.eObj_Groups);
            if (chkObjectTypesOthers.Checked)
                eReturn = eReturn | (e_ADType.eObj_Others);
            if (chkObjectTypesOU.Checked)
                eReturn = eReturn | (e_ADType.eObj_OrganisationalUnit);
            if (chkObjectTypeUsers.Checked)
                eReturn = eReturn | (e_ADType.eObj_Users);
            return eReturn;

        }

        public e_ADType eTypesEnabled
        {
            get
            {
                return _eTypesEnabled;
            }
            set
            {
                // Re-applies both enabling and visibility; the check states stay as they were.
                _eTypesEnabled = value;
                EnableDisable();
                ShowHideDisabledTypes();
            }
            
        }

        public e_ADType eTypesChecked
        {
            get
            {
                return GetChecked();
            }
            set
            {
                _eTypesChecked = value;
                CheckUnCheck();
            }

        }

        public bool bHideDisabledTypes
        {
            get
            {
                return _bHideDisabledTypes;
            }
            set
            {
                // Only visibility depends on this flag, so enabling is not redone.
                _bHideDisabledTypes = value;
                ShowHideDisabledTypes();
            }

        }

        public DevComponents.DotNetBar.eBorderType Border
        {
            get
            {
                // Passes straight through to the background panel's style.
                return pnlBKG.Style.Border;
            }
            set
            {
                pnlBKG.Style.Border = value;
            }
        }
    }
}
