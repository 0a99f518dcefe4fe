using System;
using System.DirectoryServices;
using CalnoRix.DS;

namespace CalnoRix.Controls.Schedule
{
    /// <summary>
    /// Enum used to describe the type of the schedule timing
    /// </summary>
    public enum e_SchedualType{Once = 0x0001, Daily = 0x0002, Weekly = 0x0004, Monthly= 0x0008, Weekdays = 0x0010, Yearly = 0x0020}
}
