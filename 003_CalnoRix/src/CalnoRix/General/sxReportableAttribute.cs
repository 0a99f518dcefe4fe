using System;

namespace CalnoRix.General
{
    /// <summary>
    /// Marks a property as one to show in reports and result lists.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class sxReportableAttribute : Attribute
    {
    }
}
