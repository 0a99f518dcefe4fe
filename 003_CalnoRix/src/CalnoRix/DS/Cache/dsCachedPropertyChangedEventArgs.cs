/*
 * Carries one edit of a dsCachedProperty to its PropertyChanged handlers: the property, the
 * operation, and the values before and after the edit. All of these are fixed at construction and
 * exposed read-only.
 */
namespace CalnoRix.DS.Cache
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.CompilerServices;

    public class dsCachedPropertyChangedEventArgs : EventArgs
    {
        private dsCachedProperty _oProperty;
        private e_PropertyOperation _eOperation;
        /// <summary>
        /// This holds the values just before this particular edit.
        /// </summary>
        private ReadOnlyCollection<string> _lstOldValue;
        /// <summary>
        /// As built by dsCachedProperty, this is a read-only view over the property's live list, so
        /// it can show edits made after the event.
        /// </summary>
        private ReadOnlyCollection<string> _lstNewValue;

        public dsCachedProperty oProperty {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return this._oProperty;
            }
        }

        public e_PropertyOperation eOperation {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return this._eOperation;
            }
        }

        public ReadOnlyCollection<string> lstOldValue {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return this._lstOldValue;
            }
        }

        public ReadOnlyCollection<string> lstNewValue {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return this._lstNewValue;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public dsCachedPropertyChangedEventArgs(dsCachedPropertyChangedEventArgs oPropertyEA)
        {
            this._eOperation = oPropertyEA._eOperation;
            this._lstNewValue = oPropertyEA._lstNewValue;
            this._lstOldValue = oPropertyEA._lstOldValue;
            this._oProperty = oPropertyEA._oProperty;
        }

        /// <summary>
        /// Stores the arguments as given, with no null checks.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public dsCachedPropertyChangedEventArgs(dsCachedProperty oProperty, e_PropertyOperation eOperation, ReadOnlyCollection<string> lstOldValue, ReadOnlyCollection<string> lstNewValue)
        {
            this._oProperty = oProperty;
            this._eOperation = eOperation;
            this._lstOldValue = lstOldValue;
            this._lstNewValue = lstNewValue;
        }
    }
}
