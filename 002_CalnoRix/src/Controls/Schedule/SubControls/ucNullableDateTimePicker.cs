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
        private bool _bClearing = false;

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
                    _bClearing = true;
                    OnValueChanged(EventArgs.Empty);
                    _bClearing = false;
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
            // Formatted here, so the text is there before the control has a window.
            get
            {
                if (_bIsNull) return "";
                switch (_eFormat)
                {
                    case DateTimePickerFormat.Custom: return base.Value.ToString(_sCustomFormat);
                    case DateTimePickerFormat.Short: return base.Value.ToShortDateString();
                    case DateTimePickerFormat.Time: return base.Value.ToLongTimeString();
                    default: return base.Value.ToLongDateString();
                }
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                    Value = DateTime.MinValue;
                else
                    Value = DateTime.Parse(value);
            }
        }

        protected override void OnValueChanged(EventArgs e)
        {
            // A value the user picks in an empty box fills it.
            if (_bIsNull && !_bClearing) { _bIsNull = false; ApplyFormat(); }
            base.OnValueChanged(e);
        }

        private void ApplyFormat()
        {
            base.Format = _eFormat;
            base.CustomFormat = _sCustomFormat;
        }
    }
}
