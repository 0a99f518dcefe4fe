using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CalnoRix.General{
    /// <summary>
    /// A DropDownList Control Bounded to Enum Type.
    /// </summary>
    public class sxEnumBindedDropDownList : DevComponents.DotNetBar.Controls.ComboBoxEx{
        private Type _tEnumType = null;
        /// <summary>
        /// Constructor
        /// </summary>
        public sxEnumBindedDropDownList(){ 
        }

        /// <summary>
        /// Type to bound this control to
        /// </summary>
        public Type tEnumType{
            get { return _tEnumType; }
            set{
                _tEnumType = value;
                // Setting the type always clears and refills the list, even if it is the same
                // type.
                InitList();
            }
        }

        private void InitList(){
            base.Items.Clear();
            if (_tEnumType == null) return;

            // GetFields returns only public fields; the static ones are the enum members, while
            // the instance field value__ is skipped.
            System.Reflection.FieldInfo[] pi = _tEnumType.GetFields();
            for (int i = 0; i < pi.Length; i++){
                if (pi[i].IsStatic){
                    // Members are listed by name; members that share a value all show the name
                    // that ToString gives that value.
                    base.Items.Add(pi[i].GetValue(null).ToString());
                }
            }
        }

        /// <summary>
        /// Returns: Selected member of Bounded Enum
        /// If List item is not member of Bounded Type, throws exception.
        /// </summary>
        public object CurrentValue{get{
            if (base.SelectedItem == null) return null;
            string sVal = Convert.ToString(base.SelectedItem.ToString());

            if (string.IsNullOrEmpty(sVal)) return null;
            else{
                // This throws a null reference if an item is selected while tEnumType is null.
                System.Reflection.FieldInfo[] pi = _tEnumType.GetFields();
                for (int i = 0; i < pi.Length; i++){
                    // The value is found by matching its string form, so items added by hand that
                    // match no member cause the exception below.
                    if (pi[i].IsStatic && pi[i].GetValue(null).ToString() == sVal)
                        return pi[i].GetValue(null);
                }
                throw new Exception("Selected value is not member of bounded enum.");
            }
        }}
    }
}
