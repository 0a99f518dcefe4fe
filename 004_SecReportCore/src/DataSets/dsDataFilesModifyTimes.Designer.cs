namespace SecReport.Core.DataSets {

    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.ToolboxItem(true)]
    [System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [System.Xml.Serialization.XmlRootAttribute("dsDataFilesModifyTimes")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    public partial class dsDataFilesModifyTimes : System.Data.DataSet {

        private FilesDataTable tableFiles;

        public dsDataFilesModifyTimes() {
            this.BeginInit();
            this.InitClass();
            System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            base.Relations.CollectionChanged += schemaChangedHandler;
            this.EndInit();
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public FilesDataTable Files {
            get {
                return this.tableFiles;
            }
        }

        public override System.Data.DataSet Clone() {
            dsDataFilesModifyTimes cln = ((dsDataFilesModifyTimes)(base.Clone()));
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
            if ((ds.Tables["Files"] != null)) {
                base.Tables.Add(new FilesDataTable(ds.Tables["Files"]));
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
            this.tableFiles = ((FilesDataTable)(base.Tables["Files"]));
            if ((this.tableFiles != null)) {
                this.tableFiles.InitVars();
            }
        }

        private void InitClass() {
            this.DataSetName = "dsDataFilesModifyTimes";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/dsDataFilesModifyTimes.xsd";
            this.EnforceConstraints = true;
            this.tableFiles = new FilesDataTable();
            base.Tables.Add(this.tableFiles);
        }

        private void SchemaChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }

        public static System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(System.Xml.Schema.XmlSchemaSet xs) {
            dsDataFilesModifyTimes ds = new dsDataFilesModifyTimes();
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
        public partial class FilesDataTable : System.Data.DataTable {

            private System.Data.DataColumn columnFileName;

            private System.Data.DataColumn columnLastModified;

            private System.Data.DataColumn columnDirty;

            public FilesDataTable() {
                this.TableName = "Files";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal FilesDataTable(System.Data.DataTable table) {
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

            public override System.Data.DataTable Clone() {
                FilesDataTable cln = ((FilesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override System.Data.DataTable CreateInstance() {
                return new FilesDataTable();
            }

            internal void InitVars() {
                this.columnFileName = base.Columns["FileName"];
                this.columnLastModified = base.Columns["LastModified"];
                this.columnDirty = base.Columns["Dirty"];
            }

            private void InitClass() {
                this.columnFileName = new System.Data.DataColumn("FileName", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnFileName);
                this.columnLastModified = new System.Data.DataColumn("LastModified", typeof(System.DateTime), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.columnDirty = new System.Data.DataColumn("Dirty", typeof(bool), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnDirty);
                this.Locale = new System.Globalization.CultureInfo("en-US");
            }

            public FilesRow NewFilesRow() {
                return ((FilesRow)(this.NewRow()));
            }

            protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder) {
                return new FilesRow(builder);
            }

            protected override System.Type GetRowType() {
                return typeof(FilesRow);
            }
        }

        public partial class FilesRow : System.Data.DataRow {

            internal FilesRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }

            public string FileName {
                get {
                    try {
                        return ((string)(this["FileName"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'FileName' in table 'Files' is DBNull.", e);
                    }
                }
                set {
                    this["FileName"] = value;
                }
            }

            public System.DateTime LastModified {
                get {
                    try {
                        return ((System.DateTime)(this["LastModified"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'LastModified' in table 'Files' is DBNull.", e);
                    }
                }
                set {
                    this["LastModified"] = value;
                }
            }

            public bool Dirty {
                get {
                    try {
                        return ((bool)(this["Dirty"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Dirty' in table 'Files' is DBNull.", e);
                    }
                }
                set {
                    this["Dirty"] = value;
                }
            }
        }
    }
}
