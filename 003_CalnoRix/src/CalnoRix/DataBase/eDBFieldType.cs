namespace CalnoRix.DataBase
{
    /// <summary>
    /// Provider-neutral column types; each provider's CreateParam maps them to its own type.
    /// </summary>
    public enum eDBFieldType
    {
        BigInt,
        Boolean,
        Char,
        DateTime,
        Decimal,
        Image,
        Int,
        SmallInt,
        TinyInt,
        UniqueIdentifier,
        VarBinary,
        VarChar,
        Variant,
        XML
    }
}
