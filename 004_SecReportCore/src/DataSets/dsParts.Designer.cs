namespace SecReport.Core.DataSets {

    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.ToolboxItem(true)]
    [System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [System.Xml.Serialization.XmlRootAttribute("dsParts")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    public partial class dsParts : System.Data.DataSet {

        private PartsDataTable tableParts;

        public dsParts() {
            this.BeginInit();
            this.InitClass();
            System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            base.Relations.CollectionChanged += schemaChangedHandler;
            this.EndInit();
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public PartsDataTable Parts {
            get {
                return this.tableParts;
            }
        }

        public override System.Data.DataSet Clone() {
            dsParts cln = ((dsParts)(base.Clone()));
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
            if ((ds.Tables["Parts"] != null)) {
                base.Tables.Add(new PartsDataTable(ds.Tables["Parts"]));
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
            this.tableParts = ((PartsDataTable)(base.Tables["Parts"]));
            if ((this.tableParts != null)) {
                this.tableParts.InitVars();
            }
        }

        private void InitClass() {
            this.DataSetName = "dsParts";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/dsParts.xsd";
            this.EnforceConstraints = true;
            this.tableParts = new PartsDataTable();
            base.Tables.Add(this.tableParts);
        }

        private void SchemaChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }

        public static System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(System.Xml.Schema.XmlSchemaSet xs) {
            dsParts ds = new dsParts();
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
        public partial class PartsDataTable : System.Data.DataTable, System.Collections.IEnumerable {

            private System.Data.DataColumn columnPart;

            public PartsDataTable() {
                this.TableName = "Parts";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal PartsDataTable(System.Data.DataTable table) {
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
                PartsDataTable cln = ((PartsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override System.Data.DataTable CreateInstance() {
                return new PartsDataTable();
            }

            internal void InitVars() {
                this.columnPart = base.Columns["Part"];
            }

            private void InitClass() {
                this.columnPart = new System.Data.DataColumn("Part", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnPart);
                this.Locale = new System.Globalization.CultureInfo("en-US");
            }

            public PartsRow NewPartsRow() {
                return ((PartsRow)(this.NewRow()));
            }

            protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder) {
                return new PartsRow(builder);
            }

            protected override System.Type GetRowType() {
                return typeof(PartsRow);
            }
        }

        public partial class PartsRow : System.Data.DataRow {

            internal PartsRow(System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }

            public string Part {
                get {
                    try {
                        return ((string)(this["Part"]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column 'Part' in table 'Parts' is DBNull.", e);
                    }
                }
                set {
                    this["Part"] = value;
                }
            }
        }
    }
}
