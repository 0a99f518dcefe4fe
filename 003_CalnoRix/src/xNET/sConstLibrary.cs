namespace xNET
{
    /// <summary>
    /// Names used by the settings tree kept in the directory (dsDirectoryKey/dsDirectoryValue).
    /// </summary>
    public static class sConstLibrary
    {
        /// <summary>The schema class of a value entry, lower case.</summary>
        public const string sDirectory_PropertySchemaClassNameKeyword = "dssettingsvalue";
        /// <summary>The attribute holding a value entry's type name.</summary>
        public const string sDirectory_SchemaClassNameKeyword = "dsSettingsType";
        /// <summary>The attribute holding a value entry's data.</summary>
        public const string sDirectory_ValueKeyword = "dsSettingsData";
        /// <summary>The RDN prefix of a value entry.</summary>
        public const string sValueTypePrefix = "CN=";

        // The type names equal the e_DirectoryValueType names that are stored.
        public const string sDirectory_StringTypeKeyword = "TYPE_STRING";
        public const string sDirectory_IntTypeKeyword = "TYPE_INT";
        public const string sDirectory_DateTimeTypeKeyword = "TYPE_DATETIME";
        public const string sDirectory_MultiStringTypeKeyword = "TYPE_MULTI_STRING";
        public const string sDirectory_MultiIntTypeKeyword = "TYPE_MULTI_INT";
        public const string sDirectory_MultiDateTimeTypeKeyword = "TYPE_MULTI_DATETIME";

        public const string sGenerell_DataTimeFormat = "yyyy-MM-dd HH:mm:ss";
    }
}
