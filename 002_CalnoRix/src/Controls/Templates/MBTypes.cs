namespace CalnoRix.Controls.Templates
{
    /// <summary>
    /// Enumeration to describe the type of the GUI icon to show.
    /// </summary>
    public enum eMessageIcon
    {
        /// <summary>
        /// None last, so the default value 0 is Warning, not None.
        /// </summary>
        Warning, Error, Information, Question, None
    }

    /// <summary>
    /// Enumeration to describe the type of buttons to show
    /// </summary>
    public enum eMessageButton
    {
        OK, OkCancel, YesNo, YesNoCancel
    }

    /// <summary>
    /// Enumeration to describe the type of the default button to show
    /// </summary>
    public enum eDefaultButton
    {
        /// <summary>
        /// Order does not follow eMessageButton; a default must be a button the chosen set shows.
        /// </summary>
        OK, Yes, No, Cancel
    }
}
