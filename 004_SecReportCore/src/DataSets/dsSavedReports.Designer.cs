namespace SecReport.Core.DataSets {

    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.ToolboxItem(true)]
    [System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [System.Xml.Serialization.XmlRootAttribute("dsSavedReports")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    public partial class dsSavedReports : System.Data.DataSet {

        private Saved_ReportsDataTable tableSaved_Reports;

        private Reports_View_DatesDataTable tableReports_View_Dates;

        public dsSavedReports() {
            this.BeginInit();
            this.InitClass();
            System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            base.Relations.CollectionChanged += schemaChangedHandler;
            this.EndInit();
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public Saved_ReportsDataTable Saved_Reports {
            get {
                return this.tableSaved_Reports;
            }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public Reports_View_DatesDataTable Reports_View_Dates {
            get {
                return this.tableReports_View_Dates;
            }
        }

        public override System.Data.DataSet Clone() {
            dsSavedReports cln = ((dsSavedReports)(base.Clone()));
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
            if ((ds.Tables["Saved Reports"] != null)) {
                base.Tables.Add(new Saved_ReportsDataTable(ds.Tables["Saved Reports"]));
            }
            if ((ds.Tables["Reports View Dates"] != null)) {
                base.Tables.Add(new Reports_View_DatesDataTable(ds.Tables["Reports View Dates"]));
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
            this.tableSaved_Reports = ((Saved_ReportsDataTable)(base.Tables["Saved Reports"]));
            if ((this.tableSaved_Reports != null)) {
                this.tableSaved_Reports.InitVars();
            }
            this.tableReports_View_Dates = ((Reports_View_DatesDataTable)(base.Tables["Reports View Dates"]));
            if ((this.tableReports_View_Dates != null)) {
                this.tableReports_View_Dates.InitVars();
            }
        }

        private void InitClass() {
            this.DataSetName = "dsSavedReports";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/dsSavedReports.xsd";
            this.EnforceConstraints = true;
            this.tableSaved_Reports = new Saved_ReportsDataTable();
            base.Tables.Add(this.tableSaved_Reports);
            this.tableReports_View_Dates = new Reports_View_DatesDataTable();
            base.Tables.Add(this.tableReports_View_Dates);
        }

        private void SchemaChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }

        public static System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(System.Xml.Schema.XmlSchemaSet xs) {
            dsSavedReports ds = new dsSavedReports();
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
        public partial class Saved_ReportsDataTable : System.Data.DataTable {

            private System.Data.DataColumn columniReportId;

            private System.Data.DataColumn columnsName;

            private System.Data.DataColumn columnsConfigId;

            private System.Data.DataColumn columnbIncludeSubDirs;

            private System.Data.DataColumn columnbIncludeFiles;

            private System.Data.DataColumn columnsLevels;

            private System.Data.DataColumn columnsFilter;

            private System.Data.DataColumn columnbIncludeADGroups;

            private System.Data.DataColumn columnbIncludeLocalGroups;

            private System.Data.DataColumn columnbIncludePrimaryGroup;

            private System.Data.DataColumn columnsDirectoryName;

            private System.Data.DataColumn columnsIssuedBy;

            private System.Data.DataColumn columndtIssuedOn;

            private System.Data.DataColumn columnsFileName;

            private System.Data.DataColumn columnbIncludeDomainAccountsOnly;

            private System.Data.DataColumn columnsColumnsSortExpression;

            private System.Data.DataColumn columnsSettingsLine;

            private System.Data.DataColumn columnbPrintSettingsFirstPage;

            private System.Data.DataColumn columnbPrintSettingsLastPage;

            private System.Data.DataColumn columnsStoredFile;

            public Saved_ReportsDataTable() {
                this.TableName = "Saved Reports";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal Saved_ReportsDataTable(System.Data.DataTable table) {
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

            public System.Data.DataColumn iReportIdColumn {
                get {
                    return this.columniReportId;
                }
            }

            public override System.Data.DataTable Clone() {
                Saved_ReportsDataTable cln = ((Saved_ReportsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override System.Data.DataTable CreateInstance() {
                return new Saved_ReportsDataTable();
            }

            internal void InitVars() {
                this.columniReportId = base.Columns["iReportId"];
                this.columnsName = base.Columns["sName"];
                this.columnsConfigId = base.Columns["sConfigId"];
                this.columnbIncludeSubDirs = base.Columns["bIncludeSubDirs"];
                this.columnbIncludeFiles = base.Columns["bIncludeFiles"];
                this.columnsLevels = base.Columns["sLevels"];
                this.columnsFilter = base.Columns["sFilter"];
                this.columnbIncludeADGroups = base.Columns["bIncludeADGroups"];
                this.columnbIncludeLocalGroups = base.Columns["bIncludeLocalGroups"];
                this.columnbIncludePrimaryGroup = base.Columns["bIncludePrimaryGroup"];
                this.columnsDirectoryName = base.Columns["sDirectoryName"];
                this.columnsIssuedBy = base.Columns["sIssuedBy"];
                this.columndtIssuedOn = base.Columns["dtIssuedOn"];
                this.columnsFileName = base.Columns["sFileName"];
                this.columnbIncludeDomainAccountsOnly = base.Columns["bIncludeDomainAccountsOnly"];
                this.columnsColumnsSortExpression = base.Columns["sColumnsSortExpression"];
                this.columnsSettingsLine = base.Columns["sSettingsLine"];
                this.columnbPrintSettingsFirstPage = base.Columns["bPrintSettingsFirstPage"];
                this.columnbPrintSettingsLastPage = base.Columns["bPrintSettingsLastPage"];
                this.columnsStoredFile = base.Columns["sStoredFile"];
            }

            private void InitClass() {
                this.columniReportId = new System.Data.DataColumn("iReportId", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columniReportId);
                this.columnsName = new System.Data.DataColumn("sName", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnsName);
                this.columnsConfigId = new System.Data.DataColumn("sConfigId", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnsConfigId);
                this.columnbIncludeSubDirs = new System.Data.DataColumn("bIncludeSubDirs", typeof(bool), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnbIncludeSubDirs);
                this.columnbIncludeFiles = new System.Data.DataColumn("bIncludeFiles", typeof(bool), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnbIncludeFiles);
                this.columnsLevels = new System.Data.DataColumn("sLevels", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnsLevels);
                this.columnsFilter = new System.Data.DataColumn("sFilter", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnsFilter);
                this.columnbIncludeADGroups = new System.Data.DataColumn("bIncludeADGroups", typeof(bool), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnbIncludeADGroups);
                this.columnbIncludeLocalGroups = new System.Data.DataColumn("bIncludeLocalGroups", typeof(bool), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnbIncludeLocalGroups);
                this.columnbIncludePrimaryGroup = new System.Data.DataColumn("bIncludePrimaryGroup", typeof(bool), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnbIncludePrimaryGroup);
                this.columnsDirectoryName = new System.Data.DataColumn("sDirectoryName", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnsDirectoryName);
                this.columnsIssuedBy = new System.Data.DataColumn("sIssuedBy", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnsIssuedBy);
                this.columndtIssuedOn = new System.Data.DataColumn("dtIssuedOn", typeof(System.DateTime), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columndtIssuedOn);
                this.columnsFileName = new System.Data.DataColumn("sFileName", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnsFileName);
                this.columnbIncludeDomainAccountsOnly = new System.Data.DataColumn("bIncludeDomainAccountsOnly", typeof(bool), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnbIncludeDomainAccountsOnly);
                this.columnsColumnsSortExpression = new System.Data.DataColumn("sColumnsSortExpression", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnsColumnsSortExpression);
                this.columnsSettingsLine = new System.Data.DataColumn("sSettingsLine", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnsSettingsLine);
                this.columnbPrintSettingsFirstPage = new System.Data.DataColumn("bPrintSettingsFirstPage", typeof(bool), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnbPrintSettingsFirstPage);
                this.columnbPrintSettingsLastPage = new System.Data.DataColumn("bPrintSettingsLastPage", typeof(bool), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnbPrintSettingsLastPage);
                this.columnsStoredFile = new System.Data.DataColumn("sStoredFile", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnsStoredFile);
                this.Constraints.Add(new System.Data.UniqueConstraint("Rep_PK", new System.Data.DataColumn[] {
                                this.columniReportId}, true));
                this.columniReportId.AutoIncrement = true;
                this.columniReportId.AutoIncrementSeed = 1;
                this.columniReportId.AllowDBNull = false;
                this.columniReportId.Unique = true;
                this.columnsFileName.AllowDBNull = false;
                this.Locale = new System.Globalization.CultureInfo("en-US");
            }

            public Saved_ReportsRow NewSaved_ReportsRow() {
                return ((Saved_ReportsRow)(this.NewRow()));
            }

            protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder) {
                return new Saved_ReportsRow(builder);
            }

            protected override System.Type GetRowType() {
                return typeof(Saved_ReportsRow);
            }
        }

        public partial class Saved_ReportsRow : System.Data.DataRow {

            internal Saved_ReportsRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }

            public int iReportId {
                get {
                    try {
                        return ((int)(this["iReportId"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'iReportId' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set {
                    this["iReportId"] = value;
                }
            }

            public string sName {
                get {
                    try {
                        return ((string)(this["sName"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'sName' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set {
                    this["sName"] = value;
                }
            }

            public string sConfigId {
                get {
                    try {
                        return ((string)(this["sConfigId"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'sConfigId' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set {
                    this["sConfigId"] = value;
                }
            }

            public bool bIncludeSubDirs {
                get {
                    try {
                        return ((bool)(this["bIncludeSubDirs"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'bIncludeSubDirs' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set {
                    this["bIncludeSubDirs"] = value;
                }
            }

            public bool bIncludeFiles {
                get {
                    try {
                        return ((bool)(this["bIncludeFiles"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'bIncludeFiles' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set {
                    this["bIncludeFiles"] = value;
                }
            }

            public string sFilter {
                get {
                    try {
                        return ((string)(this["sFilter"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'sFilter' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set {
                    this["sFilter"] = value;
                }
            }

            public bool bIncludeADGroups {
                get {
                    try {
                        return ((bool)(this["bIncludeADGroups"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'bIncludeADGroups' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set {
                    this["bIncludeADGroups"] = value;
                }
            }

            public bool bIncludePrimaryGroup {
                get {
                    try {
                        return ((bool)(this["bIncludePrimaryGroup"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'bIncludePrimaryGroup' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set {
                    this["bIncludePrimaryGroup"] = value;
                }
            }

            public string sDirectoryName {
                get {
                    try {
                        return ((string)(this["sDirectoryName"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'sDirectoryName' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set {
                    this["sDirectoryName"] = value;
                }
            }

            public string sIssuedBy {
                get {
                    try {
                        return ((string)(this["sIssuedBy"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'sIssuedBy' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set {
                    this["sIssuedBy"] = value;
                }
            }

            public System.DateTime dtIssuedOn {
                get {
                    try {
                        return ((System.DateTime)(this["dtIssuedOn"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'dtIssuedOn' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set {
                    this["dtIssuedOn"] = value;
                }
            }

            public string sFileName {
                get {
                    try {
                        return ((string)(this["sFileName"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'sFileName' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set {
                    this["sFileName"] = value;
                }
            }

            public bool bIncludeDomainAccountsOnly {
                get {
                    try {
                        return ((bool)(this["bIncludeDomainAccountsOnly"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'bIncludeDomainAccountsOnly' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set {
                    this["bIncludeDomainAccountsOnly"] = value;
                }
            }

            public string sColumnsSortExpression {
                get {
                    try {
                        return ((string)(this["sColumnsSortExpression"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'sColumnsSortExpression' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set {
                    this["sColumnsSortExpression"] = value;
                }
            }

            public string sSettingsLine {
                get {
                    try {
                        return ((string)(this["sSettingsLine"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'sSettingsLine' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set {
                    this["sSettingsLine"] = value;
                }
            }

            public bool bPrintSettingsFirstPage {
                get {
                    try {
                        return ((bool)(this["bPrintSettingsFirstPage"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'bPrintSettingsFirstPage' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set {
                    this["bPrintSettingsFirstPage"] = value;
                }
            }

            public bool bPrintSettingsLastPage {
                get {
                    try {
                        return ((bool)(this["bPrintSettingsLastPage"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'bPrintSettingsLastPage' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set {
                    this["bPrintSettingsLastPage"] = value;
                }
            }

            public string sStoredFile {
                get {
                    try {
                        return ((string)(this["sStoredFile"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'sStoredFile' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set {
                    this["sStoredFile"] = value;
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class Reports_View_DatesDataTable : System.Data.DataTable {

            private System.Data.DataColumn columniReportId;

            private System.Data.DataColumn columndtViewDate;

            private System.Data.DataColumn columnsClientIP;

            private System.Data.DataColumn columnsViewUser;

            private System.Data.DataColumn columnsStoredFile;

            public Reports_View_DatesDataTable() {
                this.TableName = "Reports View Dates";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal Reports_View_DatesDataTable(System.Data.DataTable table) {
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

            public System.Data.DataColumn iReportIdColumn {
                get {
                    return this.columniReportId;
                }
            }

            public void AddReports_View_DatesRow(Reports_View_DatesRow row) {
                this.Rows.Add(row);
            }

            public override System.Data.DataTable Clone() {
                Reports_View_DatesDataTable cln = ((Reports_View_DatesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override System.Data.DataTable CreateInstance() {
                return new Reports_View_DatesDataTable();
            }

            internal void InitVars() {
                this.columniReportId = base.Columns["iReportId"];
                this.columndtViewDate = base.Columns["dtViewDate"];
                this.columnsClientIP = base.Columns["sClientIP"];
                this.columnsViewUser = base.Columns["sViewUser"];
                this.columnsStoredFile = base.Columns["sStoredFile"];
            }

            private void InitClass() {
                this.columniReportId = new System.Data.DataColumn("iReportId", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columniReportId);
                this.columndtViewDate = new System.Data.DataColumn("dtViewDate", typeof(System.DateTime), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columndtViewDate);
                this.columnsClientIP = new System.Data.DataColumn("sClientIP", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnsClientIP);
                this.columnsViewUser = new System.Data.DataColumn("sViewUser", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnsViewUser);
                this.columnsStoredFile = new System.Data.DataColumn("sStoredFile", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnsStoredFile);
                this.Constraints.Add(new System.Data.UniqueConstraint("constrait_ViewDates", new System.Data.DataColumn[] {
                                this.columniReportId,
                                this.columndtViewDate}, true));
                this.columniReportId.AllowDBNull = false;
                this.columndtViewDate.AllowDBNull = false;
                this.Locale = new System.Globalization.CultureInfo("en-US");
            }

            public Reports_View_DatesRow NewReports_View_DatesRow() {
                return ((Reports_View_DatesRow)(this.NewRow()));
            }

            protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder) {
                return new Reports_View_DatesRow(builder);
            }

            protected override System.Type GetRowType() {
                return typeof(Reports_View_DatesRow);
            }
        }

        public partial class Reports_View_DatesRow : System.Data.DataRow {

            internal Reports_View_DatesRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }

            public int iReportId {
                get {
                    try {
                        return ((int)(this["iReportId"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'iReportId' in table 'Reports View Dates' is DBNull.", e);
                    }
                }
                set {
                    this["iReportId"] = value;
                }
            }

            public System.DateTime dtViewDate {
                get {
                    try {
                        return ((System.DateTime)(this["dtViewDate"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'dtViewDate' in table 'Reports View Dates' is DBNull.", e);
                    }
                }
                set {
                    this["dtViewDate"] = value;
                }
            }

            public string sClientIP {
                get {
                    try {
                        return ((string)(this["sClientIP"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'sClientIP' in table 'Reports View Dates' is DBNull.", e);
                    }
                }
                set {
                    this["sClientIP"] = value;
                }
            }

            public string sViewUser {
                get {
                    try {
                        return ((string)(this["sViewUser"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'sViewUser' in table 'Reports View Dates' is DBNull.", e);
                    }
                }
                set {
                    this["sViewUser"] = value;
                }
            }

            public string sStoredFile {
                get {
                    try {
                        return ((string)(this["sStoredFile"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'sStoredFile' in table 'Reports View Dates' is DBNull.", e);
                    }
                }
                set {
                    this["sStoredFile"] = value;
                }
            }
        }
    }
}
