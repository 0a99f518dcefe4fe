namespace SecReport.Core.DataSets {

    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.ToolboxItem(true)]
    [System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [System.Xml.Serialization.XmlRootAttribute("SecReportDataSet")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    public partial class SecReportDataSet : System.Data.DataSet {

        private Security_Report_DataDataTable tableSecurity_Report_Data;

        public SecReportDataSet() {
            this.BeginInit();
            this.InitClass();
            System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            base.Relations.CollectionChanged += schemaChangedHandler;
            this.EndInit();
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public Security_Report_DataDataTable Security_Report_Data {
            get {
                return this.tableSecurity_Report_Data;
            }
        }

        public override System.Data.DataSet Clone() {
            SecReportDataSet cln = ((SecReportDataSet)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        protected override bool ShouldSerializeTables() {
            return false;
        }

        protected override bool ShouldSerializeRelations() {
            return false;
        }

        protected override void ReadXmlSerializable(System.Xml.XmlReader reader) {
            this.Reset();
            System.Data.DataSet ds = new System.Data.DataSet();
            ds.ReadXml(reader);
            if ((ds.Tables["Security_Report_Data"] != null)) {
                base.Tables.Add(new Security_Report_DataDataTable(ds.Tables["Security_Report_Data"]));
            }
            this.DataSetName = ds.DataSetName;
            this.Prefix = ds.Prefix;
            this.Namespace = ds.Namespace;
            this.Locale = ds.Locale;
            this.CaseSensitive = ds.CaseSensitive;
            this.EnforceConstraints = ds.EnforceConstraints;
            this.Merge(ds, false, System.Data.MissingSchemaAction.Add);
            this.InitVars();
        }

        protected override System.Xml.Schema.XmlSchema GetSchemaSerializable() {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            this.WriteXmlSchema(new System.Xml.XmlTextWriter(stream, null));
            stream.Position = 0;
            return System.Xml.Schema.XmlSchema.Read(new System.Xml.XmlTextReader(stream), null);
        }

        internal void InitVars() {
            this.tableSecurity_Report_Data = ((Security_Report_DataDataTable)(base.Tables["Security_Report_Data"]));
            if ((this.tableSecurity_Report_Data != null)) {
                this.tableSecurity_Report_Data.InitVars();
            }
        }

        private void InitClass() {
            this.DataSetName = "SecReportDataSet";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/SecReportDataSet.xsd";
            this.EnforceConstraints = true;
            this.tableSecurity_Report_Data = new Security_Report_DataDataTable();
            base.Tables.Add(this.tableSecurity_Report_Data);
        }

        private void SchemaChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }

        public static System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(System.Xml.Schema.XmlSchemaSet xs) {
            SecReportDataSet ds = new SecReportDataSet();
            xs.Add(ds.GetSchemaSerializable());
            System.Xml.Schema.XmlSchemaComplexType type = new System.Xml.Schema.XmlSchemaComplexType();
            System.Xml.Schema.XmlSchemaSequence sequence = new System.Xml.Schema.XmlSchemaSequence();
            System.Xml.Schema.XmlSchemaAny any = new System.Xml.Schema.XmlSchemaAny();
            any.Namespace = ds.Namespace;
            sequence.Items.Add(any);
            type.Particle = sequence;
            return type;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class Security_Report_DataDataTable : System.Data.DataTable, System.Collections.IEnumerable {

            private System.Data.DataColumn columnPath;

            private System.Data.DataColumn columnimgPathIndex;

            private System.Data.DataColumn columnPathType;

            private System.Data.DataColumn columnimgAccountTypeIndex;

            private System.Data.DataColumn columnAccount;

            private System.Data.DataColumn columnFullName;

            private System.Data.DataColumn columnAccountType;

            private System.Data.DataColumn columnimgPermissionIndex;

            private System.Data.DataColumn columnAccessType;

            private System.Data.DataColumn columnPermission;

            private System.Data.DataColumn columnApplyTo;

            private System.Data.DataColumn columnOwner;

            private System.Data.DataColumn columnSID;

            private System.Data.DataColumn columnGUID;

            private System.Data.DataColumn columnParentGUID;

            private System.Data.DataColumn columnFromGroup;

            private System.Data.DataColumn columnPermissionLevel;

            private System.Data.DataColumn columnDomain;

            public Security_Report_DataDataTable() {
                this.TableName = "Security_Report_Data";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal Security_Report_DataDataTable(System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override System.Data.DataTable Clone() {
                Security_Report_DataDataTable cln = ((Security_Report_DataDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override System.Data.DataTable CreateInstance() {
                return new Security_Report_DataDataTable();
            }

            internal void InitVars() {
                this.columnPath = base.Columns["Path"];
                this.columnimgPathIndex = base.Columns["imgPathIndex"];
                this.columnPathType = base.Columns["PathType"];
                this.columnimgAccountTypeIndex = base.Columns["imgAccountTypeIndex"];
                this.columnAccount = base.Columns["Account"];
                this.columnFullName = base.Columns["FullName"];
                this.columnAccountType = base.Columns["AccountType"];
                this.columnimgPermissionIndex = base.Columns["imgPermissionIndex"];
                this.columnAccessType = base.Columns["AccessType"];
                this.columnPermission = base.Columns["Permission"];
                this.columnApplyTo = base.Columns["ApplyTo"];
                this.columnOwner = base.Columns["Owner"];
                this.columnSID = base.Columns["SID"];
                this.columnGUID = base.Columns["GUID"];
                this.columnParentGUID = base.Columns["ParentGUID"];
                this.columnFromGroup = base.Columns["FromGroup"];
                this.columnPermissionLevel = base.Columns["PermissionLevel"];
                this.columnDomain = base.Columns["Domain"];
            }

            private void InitClass() {
                this.columnPath = new System.Data.DataColumn("Path", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnPath);
                this.columnimgPathIndex = new System.Data.DataColumn("imgPathIndex", typeof(byte[]), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnimgPathIndex);
                this.columnPathType = new System.Data.DataColumn("PathType", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnPathType);
                this.columnimgAccountTypeIndex = new System.Data.DataColumn("imgAccountTypeIndex", typeof(byte[]), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnimgAccountTypeIndex);
                this.columnAccount = new System.Data.DataColumn("Account", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnAccount);
                this.columnFullName = new System.Data.DataColumn("FullName", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnFullName);
                this.columnAccountType = new System.Data.DataColumn("AccountType", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnAccountType);
                this.columnimgPermissionIndex = new System.Data.DataColumn("imgPermissionIndex", typeof(byte[]), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnimgPermissionIndex);
                this.columnAccessType = new System.Data.DataColumn("AccessType", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnAccessType);
                this.columnPermission = new System.Data.DataColumn("Permission", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnPermission);
                this.columnApplyTo = new System.Data.DataColumn("ApplyTo", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnApplyTo);
                this.columnOwner = new System.Data.DataColumn("Owner", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnOwner);
                this.columnSID = new System.Data.DataColumn("SID", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnSID);
                this.columnGUID = new System.Data.DataColumn("GUID", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnParentGUID = new System.Data.DataColumn("ParentGUID", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnParentGUID);
                this.columnFromGroup = new System.Data.DataColumn("FromGroup", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnFromGroup);
                this.columnPermissionLevel = new System.Data.DataColumn("PermissionLevel", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnPermissionLevel);
                this.columnDomain = new System.Data.DataColumn("Domain", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnDomain);
                this.Locale = new System.Globalization.CultureInfo("en-US");
            }

            public Security_Report_DataRow NewSecurity_Report_DataRow() {
                return ((Security_Report_DataRow)(this.NewRow()));
            }

            protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder) {
                return new Security_Report_DataRow(builder);
            }

            protected override System.Type GetRowType() {
                return typeof(Security_Report_DataRow);
            }
        }

        public partial class Security_Report_DataRow : System.Data.DataRow {

            internal Security_Report_DataRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }

            public string Path {
                get {
                    try {
                        return ((string)(this["Path"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Path' in table 'Security_Report_Data' is DBNull.", e);
                    }
                }
                set {
                    this["Path"] = value;
                }
            }

            public byte[] imgPathIndex {
                get {
                    try {
                        return ((byte[])(this["imgPathIndex"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'imgPathIndex' in table 'Security_Report_Data' is DBNull.", e);
                    }
                }
                set {
                    this["imgPathIndex"] = value;
                }
            }

            public string PathType {
                get {
                    try {
                        return ((string)(this["PathType"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'PathType' in table 'Security_Report_Data' is DBNull.", e);
                    }
                }
                set {
                    this["PathType"] = value;
                }
            }

            public byte[] imgAccountTypeIndex {
                get {
                    try {
                        return ((byte[])(this["imgAccountTypeIndex"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'imgAccountTypeIndex' in table 'Security_Report_Data' is DBNull.", e);
                    }
                }
                set {
                    this["imgAccountTypeIndex"] = value;
                }
            }

            public string Account {
                get {
                    try {
                        return ((string)(this["Account"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Account' in table 'Security_Report_Data' is DBNull.", e);
                    }
                }
                set {
                    this["Account"] = value;
                }
            }

            public string FullName {
                get {
                    try {
                        return ((string)(this["FullName"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'FullName' in table 'Security_Report_Data' is DBNull.", e);
                    }
                }
                set {
                    this["FullName"] = value;
                }
            }

            public string AccountType {
                get {
                    try {
                        return ((string)(this["AccountType"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'AccountType' in table 'Security_Report_Data' is DBNull.", e);
                    }
                }
                set {
                    this["AccountType"] = value;
                }
            }

            public byte[] imgPermissionIndex {
                get {
                    try {
                        return ((byte[])(this["imgPermissionIndex"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'imgPermissionIndex' in table 'Security_Report_Data' is DBNull.", e);
                    }
                }
                set {
                    this["imgPermissionIndex"] = value;
                }
            }

            public string AccessType {
                get {
                    try {
                        return ((string)(this["AccessType"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'AccessType' in table 'Security_Report_Data' is DBNull.", e);
                    }
                }
                set {
                    this["AccessType"] = value;
                }
            }

            public string Permission {
                get {
                    try {
                        return ((string)(this["Permission"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Permission' in table 'Security_Report_Data' is DBNull.", e);
                    }
                }
                set {
                    this["Permission"] = value;
                }
            }

            public string ApplyTo {
                get {
                    try {
                        return ((string)(this["ApplyTo"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'ApplyTo' in table 'Security_Report_Data' is DBNull.", e);
                    }
                }
                set {
                    this["ApplyTo"] = value;
                }
            }

            public string Owner {
                get {
                    try {
                        return ((string)(this["Owner"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Owner' in table 'Security_Report_Data' is DBNull.", e);
                    }
                }
                set {
                    this["Owner"] = value;
                }
            }

            public string SID {
                get {
                    try {
                        return ((string)(this["SID"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'SID' in table 'Security_Report_Data' is DBNull.", e);
                    }
                }
                set {
                    this["SID"] = value;
                }
            }

            public string GUID {
                get {
                    try {
                        return ((string)(this["GUID"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'GUID' in table 'Security_Report_Data' is DBNull.", e);
                    }
                }
                set {
                    this["GUID"] = value;
                }
            }

            public string ParentGUID {
                get {
                    try {
                        return ((string)(this["ParentGUID"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'ParentGUID' in table 'Security_Report_Data' is DBNull.", e);
                    }
                }
                set {
                    this["ParentGUID"] = value;
                }
            }

            public string FromGroup {
                get {
                    try {
                        return ((string)(this["FromGroup"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'FromGroup' in table 'Security_Report_Data' is DBNull.", e);
                    }
                }
                set {
                    this["FromGroup"] = value;
                }
            }

            public int PermissionLevel {
                get {
                    try {
                        return ((int)(this["PermissionLevel"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'PermissionLevel' in table 'Security_Report_Data' is DBNull.", e);
                    }
                }
                set {
                    this["PermissionLevel"] = value;
                }
            }

            public string Domain {
                get {
                    try {
                        return ((string)(this["Domain"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Domain' in table 'Security_Report_Data' is DBNull.", e);
                    }
                }
                set {
                    this["Domain"] = value;
                }
            }
        }
    }
}
