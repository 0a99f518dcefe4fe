using System.Runtime.CompilerServices;

// The schedule editors (ucOnce, ucDay, ucWeekly, ucMonthly) and their members are internal; the
// tests host them.
[assembly: InternalsVisibleTo("SecReport.Tests")]
