using System;
using System.Collections.Generic;
using System.DirectoryServices.ActiveDirectory;

namespace CalnoRix.DS
{
    /// <summary>
    /// One attribute of a forest's schema.
    /// </summary>
    public class dsAttribute
    {
        private ActiveDirectorySchemaProperty _oProperty;
        private bool? _bIsSystem;

        internal dsAttribute(ActiveDirectorySchemaProperty oProperty)
        {
            _oProperty = oProperty;
        }

        public string sName
        {
            get { return _oProperty.Name; }
        }

        public bool IsSingleValue
        {
            get { return _oProperty.IsSingleValued; }
        }

        public bool IsString
        {
            get
            {
                switch (_oProperty.Syntax)
                {
                    case ActiveDirectorySyntax.CaseExactString:
                    case ActiveDirectorySyntax.CaseIgnoreString:
                    case ActiveDirectorySyntax.DirectoryString:
                    case ActiveDirectorySyntax.IA5String:
                    case ActiveDirectorySyntax.NumericString:
                    case ActiveDirectorySyntax.PrintableString:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// True for attributes only the system may write (schema flag systemOnly).
        /// </summary>
        public bool IsSystem
        {
            get
            {
                if (_bIsSystem == null)
                {
                    using (System.DirectoryServices.DirectoryEntry oDE = _oProperty.GetDirectoryEntry())
                        _bIsSystem = Convert.ToBoolean(oDE.Properties["systemOnly"].Value);
                }
                return _bIsSystem.Value;
            }
        }

        public override string ToString()
        {
            return sName;
        }
    }

    /// <summary>
    /// One class of a forest's schema with all the attributes its objects may hold (its own and
    /// the inherited ones). A class that cannot be read leaves the reason in sLastError.
    /// </summary>
    public class dsClass
    {
        private string _sName;
        private string _sLastError;
        private dsAttribute[] _arrAttributes = new dsAttribute[0];

        public dsClass(dsDomain oDomain, string sClass)
            : this(oDomain.oForest.Name, sClass)
        {
        }

        public dsClass(string sForest, string sClass)
        {
            _sName = sClass;
            try
            {
                ActiveDirectorySchema oSchema = ActiveDirectorySchema.GetSchema(new DirectoryContext(DirectoryContextType.Forest, sForest));
                ReadOnlyActiveDirectorySchemaPropertyCollection colProperties = oSchema.FindClass(sClass).GetAllProperties();
                List<dsAttribute> lst = new List<dsAttribute>();
                foreach (ActiveDirectorySchemaProperty oProperty in colProperties)
                    lst.Add(new dsAttribute(oProperty));
                _arrAttributes = lst.ToArray();
            }
            catch (Exception exp)
            {
                _sLastError = "Cannot read the schema class '" + sClass + "' of forest '" + sForest + "': " + exp.Message;
            }
        }

        public string sName
        {
            get { return _sName; }
        }

        public string sLastError
        {
            get { return _sLastError; }
        }

        public dsAttribute[] AllAttributes
        {
            get { return _arrAttributes; }
        }
    }
}

namespace CalnoRix.DS.Cache
{
    using CalnoRix.General;

    /// <summary>
    /// The schema of one forest: its attributes and classes, each read on first request.
    /// </summary>
    public class dsForestScheme
    {
        private string _sForest;
        private dsAttributeCollection _oAttributes;
        private dsClassCollection _oClasses;

        public dsForestScheme(string sForest)
        {
            _sForest = sForest;
            _oAttributes = new dsAttributeCollection(sForest);
            _oClasses = new dsClassCollection(sForest);
        }

        public dsAttributeCollection Attributes
        {
            get { return _oAttributes; }
        }

        public dsClassCollection Classes
        {
            get { return _oClasses; }
        }

        /// <summary>
        /// Schema attributes by name, without regard to case.
        /// </summary>
        public class dsAttributeCollection
        {
            private string _sForest;
            private ActiveDirectorySchema _oSchema;
            private Dictionary<sxCaseInsensitiveString, dsAttribute> _dicAttributes = new Dictionary<sxCaseInsensitiveString, dsAttribute>();

            internal dsAttributeCollection(string sForest)
            {
                _sForest = sForest;
            }

            public dsAttribute this[string sAttribute]
            {
                get
                {
                    dsAttribute oAttribute;
                    if (!_dicAttributes.TryGetValue(sAttribute, out oAttribute))
                    {
                        if (_oSchema == null)
                            _oSchema = ActiveDirectorySchema.GetSchema(new DirectoryContext(DirectoryContextType.Forest, _sForest));
                        oAttribute = new dsAttribute(_oSchema.FindProperty(sAttribute));
                        _dicAttributes.Add(sAttribute, oAttribute);
                    }
                    return oAttribute;
                }
            }
        }
    }
}
