namespace CalnoRix.General
{
    /// <summary>
    /// Query operators.
    /// </summary>
    internal enum eQueryOperator
    {
        /// <summary>
        /// Placeholder meaning no operator.
        /// </summary>
        None,
        And,
        Or,
        Not
    }
}
