namespace CalnoRix.DataBase
{
    /// <summary>
    /// Common base of the library's database classes.
    /// </summary>
    internal abstract class dbCalnoRixBaseClass
    {
    }
}
