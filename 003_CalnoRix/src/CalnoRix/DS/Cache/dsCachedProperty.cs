/*
 * Keeps a string copy of one directory attribute's values, plus a list of the raw loaded objects.
 * The values come from a search result, a directory entry's property collection or a plain string
 * array. Callers edit through Add, Remove, Replace, SetValue, ClearValues and Revert, and each
 * edit funnels into OnPropertyChanged. That method passes the before and after values to
 * PropertyChanged handlers and stamps the change time. The other half is driven by the owning
 * dsCachedObject: its SJoIH92s0 event, subscribed in every constructor except the private one,
 * makes the current values the new snapshot that Revert copies back.
 */
namespace CalnoRix.DS.Cache
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.DirectoryServices;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Local copy of one attribute's values. lstValues is the editable current set and
    /// lstOriginalValues the read-only snapshot taken at load and at each flush. Every edit raises
    /// PropertyChanged and sets bHasChanged, and a flush of the owning cached object clears
    /// bHasChanged again.
    /// </summary>
    public class dsCachedProperty
    {
        private string _sName;
        private List<string> _lstValues;
        private ReadOnlyCollection<string> _lstOriginalValues;
        /// <summary>
        /// Copy of the values after the most recent edit. It is null until the first edit, which is
        /// why OnPropertyChanged falls back to _lstOriginalValues.
        /// </summary>
        private ReadOnlyCollection<string> _lstLastValues;
        /// <summary>
        /// When true, loaded values are trimmed of surrounding whitespace; values added later by
        /// the edit methods are stored untrimmed.
        /// </summary>
        private bool _bIsIndex;
        private bool _bHasChanged;
        /// <summary>
        /// Both timestamps stay DateTime.MinValue until the first flush or edit, and are then set
        /// from DateTime.Now, which is local time.
        /// </summary>
        private DateTime _dtLastFlushed;
        private DateTime _dtLastChanged;
        /// <summary>
        /// A flag held for callers only; no load, edit or flush in this class reads or changes it.
        /// </summary>
        private bool _bVirtual;
        /// <summary>
        /// The loaded values in their original types, with strings in their converted and possibly
        /// trimmed form. It is filled only at load, so later edits never show in it.
        /// </summary>
        private List<object> _lstObject;

        /// <summary>
        /// Raised once per edit, before bHasChanged is set, so a handler reading bHasChanged during
        /// the first edit still sees false.
        /// </summary>
        internal event PropertyChangedHandler PropertyChanged;

        public List<object> lstObject {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return this._lstObject;
            }
        }

        /// <summary>
        /// Loads search-result values without trimming, since _bIsIndex stays false in this
        /// overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal dsCachedProperty(dsCachedObject oCachedObject, string sAttributeName, ResultPropertyValueCollection oValues)
        {
            this._sName = null;
            this._lstValues = new List<string>();
            this._bIsIndex = false;
            this._bHasChanged = false;
            this._dtLastFlushed = DateTime.MinValue;
            this._dtLastChanged = DateTime.MinValue;
            // The null check runs before the subscription, so a rejected construction leaves no
            // handler attached to oCachedObject.
            if (oValues == null) {
                throw new Exception("Null values not allowed! (" + sAttributeName + "attribute)");
            }
            // Ties this property to oCachedObject: each raising of SJoIH92s0 runs
            // OnCachedObjectFlushed on this instance.
            oCachedObject.SJoIH92s0 += new dsCachedObject.m(this.OnCachedObjectFlushed);
            // LoadValues appends to _lstValues rather than replacing it, so it relies on the fresh
            // empty list created above.
            this.LoadValues(oValues);
            this._sName = sAttributeName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal dsCachedProperty(dsCachedObject oCachedObject, string sAttributeName, ResultPropertyValueCollection oValues, bool bIsIndex)
        {
            this._sName = null;
            this._lstValues = new List<string>();
            this._bIsIndex = false;
            this._bHasChanged = false;
            this._dtLastFlushed = DateTime.MinValue;
            this._dtLastChanged = DateTime.MinValue;
            // Set before LoadValues so that trimming applies to the loaded search-result values.
            this._bIsIndex = bIsIndex;
            if (oValues == null) {
                throw new Exception("Null values not allowed! (" + sAttributeName + "attribute)");
            }
            oCachedObject.SJoIH92s0 += new dsCachedObject.m(this.OnCachedObjectFlushed);
            this.LoadValues(oValues);
            this._sName = sAttributeName;
        }

        /// <summary>
        /// Same flow as the first constructor but reads a PropertyValueCollection, again without
        /// trimming.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal dsCachedProperty(dsCachedObject oCachedObject, string sAttributeName, PropertyValueCollection oValues)
        {
            this._sName = null;
            this._lstValues = new List<string>();
            this._bIsIndex = false;
            this._bHasChanged = false;
            this._dtLastFlushed = DateTime.MinValue;
            this._dtLastChanged = DateTime.MinValue;
            if (oValues == null) {
                throw new Exception("Null values not allowed! (" + sAttributeName + "attribute)");
            }
            oCachedObject.SJoIH92s0 += new dsCachedObject.m(this.OnCachedObjectFlushed);
            this.LoadValues(oValues);
            this._sName = sAttributeName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal dsCachedProperty(dsCachedObject oCachedObject, string sAttributeName, PropertyValueCollection oValues, bool bIsIndex)
        {
            this._sName = null;
            this._lstValues = new List<string>();
            this._bIsIndex = false;
            this._bHasChanged = false;
            this._dtLastFlushed = DateTime.MinValue;
            this._dtLastChanged = DateTime.MinValue;
            if (oValues == null) {
                throw new Exception("Null values not allowed! (" + sAttributeName + "attribute)");
            }
            oCachedObject.SJoIH92s0 += new dsCachedObject.m(this.OnCachedObjectFlushed);
            // _bIsIndex is set before loading, so index values are trimmed as in the
            // ResultPropertyValueCollection overload.
            this._bIsIndex = bIsIndex;
            this.LoadValues(oValues);
            this._sName = sAttributeName;
        }

        /// <summary>
        /// The only public loading constructor; it takes values that are already strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public dsCachedProperty(dsCachedObject oCachedObject, string sAttributeName, string[] oValues, bool bIsIndex)
        {
            this._sName = null;
            this._lstValues = new List<string>();
            this._bIsIndex = false;
            this._bHasChanged = false;
            this._dtLastFlushed = DateTime.MinValue;
            this._dtLastChanged = DateTime.MinValue;
            if (oValues == null) {
                throw new Exception("Null values not allowed! (" + sAttributeName + "attribute)");
            }
            oCachedObject.SJoIH92s0 += new dsCachedObject.m(this.OnCachedObjectFlushed);
            // As above, index values are trimmed.
            this._bIsIndex = bIsIndex;
            this.LoadValues(oValues);
            this._sName = sAttributeName;
        }

        /// <summary>
        /// Leaves _lstOriginalValues and _lstObject null and subscribes to no cached object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private dsCachedProperty()
        {
            this._sName = null;
            this._lstValues = new List<string>();
            this._bIsIndex = false;
            this._bHasChanged = false;
            this._dtLastFlushed = DateTime.MinValue;
            this._dtLastChanged = DateTime.MinValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadValues(ResultPropertyValueCollection oValues)
        {
            // lstString and _lstValues receive the same items but are separate lists, so edits to
            // _lstValues never reach the read-only snapshot.
            List<string> lstString = new List<string>();
            this._lstObject = new List<object>();
            foreach (object oValue in oValues) {
                string item = this.ConvertToString(oValue);
                if (this._bIsIndex) {
                    item = item.Trim();
                }
                this._lstValues.Add(item);
                lstString.Add(item);
                // Strings go into _lstObject in their trimmed form, while other types keep the raw
                // object. For example, a DateTime stays a DateTime there while _lstValues holds
                // its formatted text.
                if (oValue is string) {
                    this._lstObject.Add(item);
                    continue;
                }
                this._lstObject.Add(oValue);
            }
            this._lstOriginalValues = lstString.AsReadOnly();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ConvertToString(object oValue)
        {
            // A null value becomes an empty string rather than being dropped, so the value count
            // matches the source collection.
            if (oValue == null) {
                return string.Empty;
            }
            // Dates use the shared dsObjectsCache.DateFormat so every loaded date has the same
            // text form; other types use their own ToString.
            if (oValue is DateTime) {
                return ((DateTime)oValue).ToString(dsObjectsCache.DateFormat);
            }
            return oValue.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadValues(PropertyValueCollection oValues)
        {
            List<string> lstString = new List<string>();
            this._lstObject = new List<object>();
            foreach (object oValue in oValues) {
                // Unlike the search-result overload, this calls ToString directly, so a DateTime
                // gets its default format and there is no null-to-empty mapping.
                string item = oValue.ToString();
                if (this._bIsIndex) {
                    item = item.Trim();
                }
                this._lstValues.Add(item);
                lstString.Add(item);
                if (oValue is string) {
                    this._lstObject.Add(item);
                    continue;
                }
                this._lstObject.Add(oValue);
            }
            this._lstOriginalValues = lstString.AsReadOnly();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadValues(string[] oValues)
        {
            List<string> lstString = new List<string>();
            this._lstObject = new List<object>();
            foreach (object oValue in oValues) {
                string item = oValue.ToString();
                if (this._bIsIndex) {
                    item = item.Trim();
                }
                this._lstValues.Add(item);
                lstString.Add(item);
                // Every element is already a string, so _lstObject ends up holding the same
                // strings as _lstValues.
                this._lstObject.Add(item);
            }
            this._lstOriginalValues = lstString.AsReadOnly();
        }

        /// <summary>
        /// Example: after loading ["a"], Add("b") reports old ["a"] (from the load snapshot) and
        /// new ["a","b"]. A following Remove("a") reports old ["a","b"], taken from _lstLastValues,
        /// and new ["b"].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPropertyChanged(e_PropertyOperation eOperation)
        {
            // The old values are those of the previous edit (or of the load), so a handler sees
            // the values just before this edit, e.g. the key the cache filed the object under.
            ReadOnlyCollection<string> lstOldValues = this._lstLastValues ?? this._lstOriginalValues;
            // The copy is taken after lstOldValues is chosen and before handlers run, so the next
            // edit reports these values as its old ones.
            this._lstLastValues = new List<string>(this._lstValues).AsReadOnly();
            if (this.PropertyChanged != null) {
                // The new values are a read-only view over the live list, so handlers see any
                // later edits.
                this.PropertyChanged(new dsCachedPropertyChangedEventArgs(this, eOperation, lstOldValues, this.lstValues));
            }
            // The flag and time are set after the handlers run, and on every edit, even one that
            // changes nothing such as removing an absent value.
            this._bHasChanged = true;
            this._dtLastChanged = DateTime.Now;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCachedObjectFlushed(dsChachedObjectFlushedEventArgs e)
        {
            // The flush means the current values are saved, so the change marker resets and
            // they become the values Revert returns to.
            this._bHasChanged = false;
            // A copy is stored so that later edits to _lstValues leave the new snapshot intact.
            this._lstOriginalValues = new List<string>(this._lstValues).AsReadOnly();
            this._dtLastFlushed = DateTime.Now;
        }

        /// <summary>
        /// The three count checks are mutually exclusive: 0 values is empty, 1 is single, and 2 or
        /// more is multi.
        /// </summary>
        public bool bIsEmpty {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return (this.lstValues.Count == 0);
            }
        }

        public bool bIsMuliValue {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return (this.lstValues.Count > 1);
            }
        }

        public bool bIsSingleValue {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return (this.lstValues.Count == 1);
            }
        }

        public bool bHasChanged {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return this._bHasChanged;
            }
        }

        public bool bVirtual {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return this._bVirtual;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                this._bVirtual = value;
            }
        }

        public DateTime dtLastChanged {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return this._dtLastChanged;
            }
        }

        public DateTime dtLastFlushed {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return this._dtLastFlushed;
            }
        }

        /// <summary>
        /// Each call wraps the live list, so the returned view reflects later edits and is not a
        /// snapshot.
        /// </summary>
        public ReadOnlyCollection<string> lstValues {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return this._lstValues.AsReadOnly();
            }
        }

        /// <summary>
        /// Holds the snapshot from the load or the last flush, and becomes null after Dispose.
        /// </summary>
        public ReadOnlyCollection<string> lstOriginalValues {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return this._lstOriginalValues;
            }
        }

        /// <summary>
        /// Returns a fresh array on each call, so changes to the array do not touch the cached
        /// values.
        /// </summary>
        public string[] arrValues {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                if ((this._lstValues == null) || (this._lstValues.Count == 0)) {
                    return new string[0];
                }
                return this._lstValues.ToArray();
            }
        }

        /// <summary>
        /// Joins the values with sSeperator. For ["a","b"] and "|" the loop builds "a|b|", and the
        /// trailing separator is cut to give "a|b". With no values the result is an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetValueAsString(string sSeperator)
        {
            string str = string.Empty;
            foreach (string str2 in this._lstValues) {
                str = str + str2 + sSeperator;
            }
            if (this._lstValues.Count > 0 && str.Length >= sSeperator.Length) {
                return str.Substring(0, str.Length - sSeperator.Length);
            }
            return str;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetValueAsString()
        {
            // The default separator is "|", while ToString uses "-".
            string str = this.GetValueAsString("|");
            return str;
        }

        public string sName {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return this._sName;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearValues()
        {
            this._lstValues.Clear();
            this.OnPropertyChanged(e_PropertyOperation.VALUES_CLEARED);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(object oValue)
        {
            this._lstValues.Add(oValue.ToString());
            this.OnPropertyChanged(e_PropertyOperation.VALUE_ADDED);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Remove(object oValue)
        {
            // Only the first matching string is removed, compared by ToString text, and the event
            // is raised even when nothing matched.
            if (oValue == null) {
                throw new Exception("Null values not allowed! (SameAs Remove(string sValue, ...)");
            }
            if (this._lstValues.Contains(oValue.ToString())) {
                this._lstValues.Remove(oValue.ToString());
            }
            this.OnPropertyChanged(e_PropertyOperation.VALUE_REMOVED);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Replace(object oOldValue, object oNewValue)
        {
            // Two events fire, VALUE_REMOVED then VALUE_ADDED. The new value goes to the end of
            // the list rather than to the old value's position, and it is added even if the old
            // value was absent.
            this.Remove(oOldValue);
            this.Add(oNewValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Revert()
        {
            // With no change since the last load or flush, Revert returns without raising an
            // event.
            if (!this._bHasChanged) {
                return;
            }
            this._lstValues.Clear();
            foreach (string str in this._lstOriginalValues) {
                this._lstValues.Add(str);
            }
            // OnPropertyChanged sets _bHasChanged, so the flag must be cleared after this call;
            // swapping the two lines would leave a reverted property marked as changed.
            this.OnPropertyChanged(e_PropertyOperation.VALUES_REVERTED);
            this._bHasChanged = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetValue(List<string> lstNewValue)
        {
            // Stores the caller's list itself, so later changes the caller makes to lstNewValue
            // show up in this property without an event.
            this._lstValues = lstNewValue;
            this.OnPropertyChanged(e_PropertyOperation.VALUE_SET);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetValue(List<object> lstNewValue)
        {
            this._lstValues.Clear();
            foreach (object oNewValue in lstNewValue) {
                this._lstValues.Add(oNewValue.ToString());
            }
            this.OnPropertyChanged(e_PropertyOperation.VALUE_SET);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetValue(string sNewValue)
        {
            this._lstValues.Clear();
            // Null or empty text clears the property instead of storing an empty value.
            if (!string.IsNullOrEmpty(sNewValue)) {
                this._lstValues.Add(sNewValue);
            }
            this.OnPropertyChanged(e_PropertyOperation.VALUE_SET);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetValue(object oNewValue)
        {
            // Null goes to ClearValues, so handlers see VALUES_CLEARED rather than VALUE_SET.
            // Anything else is stored by its ToString text, so an object whose text is empty also
            // clears the property.
            if (oNewValue == null) {
                this.ClearValues();
            }
            else {
                this.SetValue(oNewValue.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetValue(string[] arrValues)
        {
            this._lstValues.Clear();
            // A null array yields an empty value list; elements are otherwise copied as given.
            if (arrValues != null) {
                foreach (string str in arrValues) {
                    this._lstValues.Add(str);
                }
            }
            this.OnPropertyChanged(e_PropertyOperation.VALUE_SET);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetValue(object[] arrValues)
        {
            this._lstValues.Clear();
            if (arrValues != null) {
                foreach (object oNewValue in arrValues) {
                    this._lstValues.Add(oNewValue.ToString());
                }
            }
            this.OnPropertyChanged(e_PropertyOperation.VALUE_SET);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Uses "-" as the separator, so ["a","b"] prints as "a-b".
            string str = this.GetValueAsString("-");
            return str;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // After this, bIsEmpty is true and lstOriginalValues is null.
            GC.SuppressFinalize(this);
            this._lstObject.Clear();
            this._lstValues.Clear();
            this._lstOriginalValues = null;
            this._bHasChanged = false;
        }

        /// <summary>
        /// Handlers receive only the event args; the sending property is available on them as
        /// oProperty.
        /// </summary>
        internal delegate void PropertyChangedHandler(dsCachedPropertyChangedEventArgs e);
    }
}
