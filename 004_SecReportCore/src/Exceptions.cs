using System;

namespace SecReport.Core
{
    // Core Exceptions (all are for custom error handling)
    public class expAbortedByUser : Exception
    {
        public expAbortedByUser() : base() { }
    }

    /// <summary>
    /// Signals a run stopped by trial limits; it carries no message.
    /// </summary>
    public class expAbortedByTrial : Exception
    {
        public expAbortedByTrial() : base() { }
    }
}
