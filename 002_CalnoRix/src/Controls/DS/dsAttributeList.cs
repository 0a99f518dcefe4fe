using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using PureComponents.TreeView;
using CalnoRix;
using CalnoRix.DS;
using CalnoRix.DS.Cache;
using CalnoRix.General;

namespace CalnoRix.Controls.DS
{
    /// <summary>
    /// Describes a control derived from TreeView that automatically lists DS attributes.
    /// </summary>
    public class dsAttributeList : PureComponents.TreeView.TreeView
    {
        private string _sTextFilter = null;		//Text the name of the attribute must start with so that it is shown in the list. Use null if ALL attributes are to be shown
        private dsAttribute[] _arrAttributes = null;		//Stores all the attributes according to the filters specified

        private bool _bHideMultiValues = false;		//Specifies wether to hide attributes with multivalues or not
        private bool _bHideSystem = false;		//Specifies wether to hide system attributes or not
        private bool _bShowOnlyStrings = false;		//Specifies wether to show only LPTSTR typed attributes or not

        /// <summary>
        /// Becomes true after the first fill gets past filtering and is never reset.
        /// </summary>
        private bool _bInitialized = false;

        public bool bInitialized
        {
            get { return _bInitialized; }
        }        

        private delegate void _dlgFillRange(string[] arrItems);

        private delegate void _dlgClearList();

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Default ctor.
        /// </summary>
        public dsAttributeList()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes list with the attributes of the user class on specified dsDomain, filtered by the given flags.
        /// </summary>
        public void Init(dsDomain oDom, bool bHideSystem, bool bHideMultiValues, bool bShowOnlyStrings)
        {
            // Flags are stored before the schema lookup, so they stay changed even when the lookup
            // fails and the list is not refilled.
            _bHideSystem = bHideSystem;
            _bHideMultiValues = bHideMultiValues;
            _bShowOnlyStrings = bShowOnlyStrings;

            //Get user class info
            dsClass _userClass = dsCache.SchemeCache[oDom.oForest.Name].Classes.GetClass("user", oDom);

            //Check for errors
            if (_userClass.sLastError != null)
            {
                // On error the previous attributes and list contents are kept.
                Debug.WriteLine("Error creating dsUserClass 'User'");
                return;
            }

            //Get attributes and create/fill list
            this._arrAttributes = _userClass.AllAttributes;
            this.FillList();
        }

        /// <summary>
        /// Initializes list with the attributes of the specified dsClass, filtered by the given flags.
        /// </summary>
        public void Init(dsClass oClass, bool bHideSystem, bool bHideMultiValues, bool bShowOnlyStrings)
        {
            _bHideSystem = bHideSystem;
            _bHideMultiValues = bHideMultiValues;
            _bShowOnlyStrings = bShowOnlyStrings;

            //Get attributes and create/fill list
            this._arrAttributes = oClass.AllAttributes;
            this.FillList();
        }

        /// <summary>
        /// Clears the list.
        /// </summary>
        private void ClearList()
        {
            // Nodes are cleared here only when QueueSafeInvoke returns false.
            if (sxGeneralHelper.QueueSafeInvoke(this))
                return;

            this.Nodes.Clear();
        }

        /// <summary>
        /// Creates and fills the list with the attributes.
        /// </summary>
        private void FillList()
        {
            // Any exception is swallowed, leaving the list as far as it got and bInitialized
            // unchanged.
            try
            {
                //First check if attributes are set
                if (this._arrAttributes == null)
                    return;

                this.ClearList();			//Clears the list

                string[] _arrMatchingAttributes = new string[0];
                int _count = 0;

                //Gets the items that lie within the filter
                if (this._arrAttributes != null)
                    foreach (dsAttribute _threeValuedAttribute in this._arrAttributes)
                    {
                        bool bConstraint1 = false;
                        bool bConstraint2 = false;
                        bool bConstraint3 = false;
                        bool bConstraint4 = false;

                        // Case-insensitive prefix match; the length check keeps Substring from
                        // throwing on names shorter than the filter. Filter "mai" keeps "mail" and
                        // "mailNickname" but not "ma"; an empty filter keeps everything, like
                        // null.
                        if (this._sTextFilter == null || (_threeValuedAttribute.sName.Length >= _sTextFilter.Length && _threeValuedAttribute.sName.ToLower().Substring(0, _sTextFilter.Length) == _sTextFilter.ToLower()))
                            bConstraint1 = true;
                        // Each flag only narrows the list when set; with all three false every
                        // attribute passes these checks.
                        if (!_bHideMultiValues || _threeValuedAttribute.IsSingleValue)
                            bConstraint2 = true;
                        if (!_bHideSystem || !_threeValuedAttribute.IsSystem)
                            bConstraint3 = true;
                        if (!_bShowOnlyStrings || _threeValuedAttribute.IsString)
                            bConstraint4 = true;

                        if (bConstraint1 && bConstraint2 && bConstraint3 && bConstraint4)
                        {
                            // Grows by one slot per match, so the list keeps the order of
                            // _arrAttributes.
                            Array.Resize(ref _arrMatchingAttributes, _count + 1);
                            _arrMatchingAttributes[_count] = _threeValuedAttribute.sName;
                            _count++;
                        }
                    }

                //AddRange

                if (this.InvokeRequired)
                {
                    // From another thread the items are added only if the containing form already
                    // has a handle; otherwise they are dropped and bInitialized stays unchanged.
                    // A control with no form makes FindForm return null, and the exception is
                    // swallowed below.
                    if (this.FindForm().IsHandleCreated)
                    {

                        _dlgFillRange _dlg = new _dlgFillRange(this.AddItems);
                        // BeginInvoke queues the add and returns, so the nodes may appear after
                        // FillList has finished.
                        this.BeginInvoke(_dlg, new object[] { _arrMatchingAttributes });
                        _bInitialized = true;
                    }
                }
                else
                {
                    this.AddItems(_arrMatchingAttributes);
                    _bInitialized = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds range of items.
        /// </summary>
        private void AddItems(string[] arrItems)
        {
            if (arrItems == null)
                return;

            //AddRange
            this.Nodes.AddRange(arrItems);
        }

        /// <summary>
        /// Text the name of the attribute must start with so that it is shown in the list. Use null if ALL attributes are to be shown
        /// </summary>
        public string sTextFilter
        {
            get
            {
                return this._sTextFilter;
            }
            set
            {
                // An unchanged filter skips the refill; the flag setters below refill even when
                // the value is unchanged.
                if (this._sTextFilter == value)
                    return;
                _sTextFilter = value;
                this.FillList();
            }
        }

        /// <summary>
        /// Specifies wether to hide attributes with multivalues or not
        /// </summary>
        public bool bHideMultiValues
        {
            get { return this._bHideMultiValues; }
            set
            {
                // Every setter refills at once, so changing three flags refills three times; Init
                // sets the fields directly and fills only once.
                this._bHideMultiValues = value;
                this.FillList();
            }
        }

        /// <summary>
        /// Specifies wether to hide system attributes or not
        /// </summary>
        public bool bHideSystem
        {
            get { return this._bHideSystem; }
            set
            {
                this._bHideSystem = value;
                this.FillList();
            }
        }

        /// <summary>
        /// Specifies wether to show only LPTSTR typed attributes or not
        /// </summary>
        public bool bShowOnlyStrings
        {
            get { return this._bShowOnlyStrings; }
            set
            {
                this._bShowOnlyStrings = value;
                this.FillList();
            }
        }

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
        }
        #endregion

    }
}
