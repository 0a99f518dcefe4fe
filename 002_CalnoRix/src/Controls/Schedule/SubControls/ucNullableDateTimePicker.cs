using System;
using System.Windows.Forms;

namespace CalnoRix.Controls.Schedule.SubControls
{
    /// <summary>
    /// DateTimePicker that can be empty: a Value below MinDate (e.g. DateTime.MinValue) clears it,
    /// after which Text is "" and Value reads DateTime.MinValue.
    /// </summary>
    public class ucNullableDateTimePicker : DateTimePicker
    {
        private bool _bIsNull = false;
        private DateTimePickerFormat _eFormat = DateTimePickerFormat.Long;
        private string _sCustomFormat = null;

        public ucNullableDateTimePicker()
        {
        }

        public new DateTime Value
        {
            get { return _bIsNull ? DateTime.MinValue : base.Value; }
            set
            {
                if (value < MinDate || value > MaxDate)
                {
                    if (_bIsNull) return;
                    _bIsNull = true;
                    // A blank custom format shows an empty box.
                    base.Format = DateTimePickerFormat.Custom;
                    base.CustomFormat = " ";
                    OnValueChanged(EventArgs.Empty);
                    return;
                }
                bool bWasNull = _bIsNull;
                _bIsNull = false;
                ApplyFormat();
                bool bSame = (base.Value == value);
                base.Value = value;
                if (bWasNull && bSame) OnValueChanged(EventArgs.Empty);
            }
        }

        public new DateTimePickerFormat Format
        {
            get { return _eFormat; }
            set { _eFormat = value; if (!_bIsNull) ApplyFormat(); }
        }

        public new string CustomFormat
        {
            get { return _sCustomFormat; }
            set { _sCustomFormat = value; if (!_bIsNull) ApplyFormat(); }
        }

        public override string Text
        {
            get { return _bIsNull ? "" : base.Text; }
            set
            {
                if (string.IsNullOrEmpty(value))
                    Value = DateTime.MinValue;
                else
                    Value = DateTime.Parse(value);
            }
        }

        private void ApplyFormat()
        {
            base.Format = _eFormat;
            base.CustomFormat = _sCustomFormat;
        }
    }
}
