using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace EvlaRen.WebService2Check
{
    [Serializable]
    [DesignerCategory("code")]
    [ToolboxItem(true)]
    [XmlSchemaProvider("GetTypedDataSetSchema")]
    [XmlRoot("dsSavedReports")]
    [System.ComponentModel.Design.HelpKeyword("vs.data.DataSet")]
    [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    public class dsSavedReports : DataSet
    {
        private Saved_ReportsDataTable tableSaved_Reports;

        private Reports_View_DatesDataTable tableReports_View_Dates;

        private SchemaSerializationMode _schemaSerializationMode = SchemaSerializationMode.IncludeSchema;

        [System.Diagnostics.DebuggerNonUserCode]
        public dsSavedReports()
        {
            this.BeginInit();
            this.InitClass();
            CollectionChangeEventHandler schemaChangedHandler = new CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            base.Relations.CollectionChanged += schemaChangedHandler;
            this.EndInit();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected dsSavedReports(SerializationInfo info, StreamingContext context)
            : base(info, context, false)
        {
            if (this.IsBinarySerialized(info, context))
            {
                this.InitVars(false);
                CollectionChangeEventHandler schemaChangedHandler1 = new CollectionChangeEventHandler(this.SchemaChanged);
                this.Tables.CollectionChanged += schemaChangedHandler1;
                this.Relations.CollectionChanged += schemaChangedHandler1;
                return;
            }
            string strSchema = (string)info.GetValue("XmlSchema", typeof(string));
            if (this.DetermineSchemaSerializationMode(info, context) == SchemaSerializationMode.IncludeSchema)
            {
                DataSet ds = new DataSet();
                ds.ReadXmlSchema(new XmlTextReader(new StringReader(strSchema)));
                if (ds.Tables["Saved Reports"] != null)
                {
                    base.Tables.Add(new Saved_ReportsDataTable(ds.Tables["Saved Reports"]));
                }
                if (ds.Tables["Reports View Dates"] != null)
                {
                    base.Tables.Add(new Reports_View_DatesDataTable(ds.Tables["Reports View Dates"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, MissingSchemaAction.Add);
                this.InitVars();
            }
            else
            {
                this.ReadXmlSchema(new XmlTextReader(new StringReader(strSchema)));
            }
            this.GetSerializationData(info, context);
            CollectionChangeEventHandler schemaChangedHandler = new CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            this.Relations.CollectionChanged += schemaChangedHandler;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Saved_ReportsDataTable Saved_Reports
        {
            get { return this.tableSaved_Reports; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Reports_View_DatesDataTable Reports_View_Dates
        {
            get { return this.tableReports_View_Dates; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override SchemaSerializationMode SchemaSerializationMode
        {
            get { return this._schemaSerializationMode; }
            set { this._schemaSerializationMode = value; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new DataTableCollection Tables
        {
            get { return base.Tables; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new DataRelationCollection Relations
        {
            get { return base.Relations; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeDerivedDataSet()
        {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public override DataSet Clone()
        {
            dsSavedReports cln = (dsSavedReports)base.Clone();
            cln.InitVars();
            cln.SchemaSerializationMode = this.SchemaSerializationMode;
            return cln;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override bool ShouldSerializeTables()
        {
            return false;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override bool ShouldSerializeRelations()
        {
            return false;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void ReadXmlSerializable(XmlReader reader)
        {
            if (this.DetermineSchemaSerializationMode(reader) == SchemaSerializationMode.IncludeSchema)
            {
                this.Reset();
                DataSet ds = new DataSet();
                ds.ReadXml(reader);
                if (ds.Tables["Saved Reports"] != null)
                {
                    base.Tables.Add(new Saved_ReportsDataTable(ds.Tables["Saved Reports"]));
                }
                if (ds.Tables["Reports View Dates"] != null)
                {
                    base.Tables.Add(new Reports_View_DatesDataTable(ds.Tables["Reports View Dates"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, MissingSchemaAction.Add);
                this.InitVars();
            }
            else
            {
                this.ReadXml(reader);
                this.InitVars();
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override XmlSchema GetSchemaSerializable()
        {
            MemoryStream stream = new MemoryStream();
            this.WriteXmlSchema(new XmlTextWriter(stream, null));
            stream.Position = 0;
            return XmlSchema.Read(new XmlTextReader(stream), null);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        internal void InitVars()
        {
            this.InitVars(true);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        internal void InitVars(bool initTable)
        {
            this.tableSaved_Reports = (Saved_ReportsDataTable)base.Tables["Saved Reports"];
            if (initTable)
            {
                if (this.tableSaved_Reports != null)
                {
                    this.tableSaved_Reports.InitVars();
                }
            }
            this.tableReports_View_Dates = (Reports_View_DatesDataTable)base.Tables["Reports View Dates"];
            if (initTable)
            {
                if (this.tableReports_View_Dates != null)
                {
                    this.tableReports_View_Dates.InitVars();
                }
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        private void InitClass()
        {
            this.DataSetName = "dsSavedReports";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/dsSavedReports.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = SchemaSerializationMode.IncludeSchema;
            this.tableSaved_Reports = new Saved_ReportsDataTable();
            base.Tables.Add(this.tableSaved_Reports);
            this.tableReports_View_Dates = new Reports_View_DatesDataTable();
            base.Tables.Add(this.tableReports_View_Dates);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        private bool ShouldSerializeSaved_Reports()
        {
            return false;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        private bool ShouldSerializeReports_View_Dates()
        {
            return false;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        private void SchemaChanged(object sender, CollectionChangeEventArgs e)
        {
            if (e.Action == CollectionChangeAction.Remove)
            {
                this.InitVars();
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public static XmlSchemaComplexType GetTypedDataSetSchema(XmlSchemaSet xs)
        {
            dsSavedReports ds = new dsSavedReports();
            XmlSchemaComplexType type = new XmlSchemaComplexType();
            XmlSchemaSequence sequence = new XmlSchemaSequence();
            XmlSchemaAny any = new XmlSchemaAny();
            any.Namespace = ds.Namespace;
            sequence.Items.Add(any);
            type.Particle = sequence;
            XmlSchema dsSchema = ds.GetSchemaSerializable();
            if (xs.Contains(dsSchema.TargetNamespace))
            {
                MemoryStream s1 = new MemoryStream();
                MemoryStream s2 = new MemoryStream();
                try
                {
                    XmlSchema schema = null;
                    dsSchema.Write(s1);
                    for (IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); )
                    {
                        schema = (XmlSchema)schemas.Current;
                        s2.SetLength(0);
                        schema.Write(s2);
                        if (s1.Length == s2.Length)
                        {
                            s1.Position = 0;
                            s2.Position = 0;
                            for (; (s1.Position != s1.Length) && (s1.ReadByte() == s2.ReadByte()); )
                            {
                                ;
                            }
                            if (s1.Position == s1.Length)
                            {
                                return type;
                            }
                        }
                    }
                }
                finally
                {
                    if (s1 != null)
                    {
                        s1.Close();
                    }
                    if (s2 != null)
                    {
                        s2.Close();
                    }
                }
            }
            xs.Add(dsSchema);
            return type;
        }

        public delegate void Saved_ReportsRowChangeEventHandler(object sender, Saved_ReportsRowChangeEvent e);

        public delegate void Reports_View_DatesRowChangeEventHandler(object sender, Reports_View_DatesRowChangeEvent e);

        [Serializable]
        [XmlSchemaProvider("GetTypedTableSchema")]
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Saved_ReportsDataTable : DataTable, IEnumerable
        {
            private DataColumn columniReportId;
            private DataColumn columnsName;
            private DataColumn columnsConfigId;
            private DataColumn columnbIncludeSubDirs;
            private DataColumn columnbIncludeFiles;
            private DataColumn columnsLevels;
            private DataColumn columnsFilter;
            private DataColumn columnbIncludeADGroups;
            private DataColumn columnbIncludeLocalGroups;
            private DataColumn columnbIncludePrimaryGroup;
            private DataColumn columnsDirectoryName;
            private DataColumn columnsIssuedBy;
            private DataColumn columndtIssuedOn;
            private DataColumn columnsFileName;
            private DataColumn columnbIncludeDomainAccountsOnly;

            [System.Diagnostics.DebuggerNonUserCode]
            public Saved_ReportsDataTable()
            {
                this.TableName = "Saved Reports";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [System.Diagnostics.DebuggerNonUserCode]
            internal Saved_ReportsDataTable(DataTable table)
            {
                this.TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                {
                    this.Locale = table.Locale;
                }
                if (table.Namespace != table.DataSet.Namespace)
                {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            protected Saved_ReportsDataTable(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
                this.InitVars();
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DataColumn iReportIdColumn
            {
                get { return this.columniReportId; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DataColumn sNameColumn
            {
                get { return this.columnsName; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DataColumn sConfigIdColumn
            {
                get { return this.columnsConfigId; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DataColumn bIncludeSubDirsColumn
            {
                get { return this.columnbIncludeSubDirs; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DataColumn bIncludeFilesColumn
            {
                get { return this.columnbIncludeFiles; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DataColumn sLevelsColumn
            {
                get { return this.columnsLevels; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DataColumn sFilterColumn
            {
                get { return this.columnsFilter; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DataColumn bIncludeADGroupsColumn
            {
                get { return this.columnbIncludeADGroups; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DataColumn bIncludeLocalGroupsColumn
            {
                get { return this.columnbIncludeLocalGroups; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DataColumn bIncludePrimaryGroupColumn
            {
                get { return this.columnbIncludePrimaryGroup; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DataColumn sDirectoryNameColumn
            {
                get { return this.columnsDirectoryName; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DataColumn sIssuedByColumn
            {
                get { return this.columnsIssuedBy; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DataColumn dtIssuedOnColumn
            {
                get { return this.columndtIssuedOn; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DataColumn sFileNameColumn
            {
                get { return this.columnsFileName; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DataColumn bIncludeDomainAccountsOnlyColumn
            {
                get { return this.columnbIncludeDomainAccountsOnly; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [Browsable(false)]
            public int Count
            {
                get { return this.Rows.Count; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public Saved_ReportsRow this[int index]
            {
                get { return (Saved_ReportsRow)this.Rows[index]; }
            }

            public event Saved_ReportsRowChangeEventHandler Saved_ReportsRowChanging;

            public event Saved_ReportsRowChangeEventHandler Saved_ReportsRowChanged;

            public event Saved_ReportsRowChangeEventHandler Saved_ReportsRowDeleting;

            public event Saved_ReportsRowChangeEventHandler Saved_ReportsRowDeleted;

            [System.Diagnostics.DebuggerNonUserCode]
            public void AddSaved_ReportsRow(Saved_ReportsRow row)
            {
                this.Rows.Add(row);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public Saved_ReportsRow AddSaved_ReportsRow(string sName, string sConfigId, bool bIncludeSubDirs, bool bIncludeFiles, string sLevels, string sFilter, bool bIncludeADGroups, bool bIncludeLocalGroups, bool bIncludePrimaryGroup, string sDirectoryName, string sIssuedBy, DateTime dtIssuedOn, string sFileName, bool bIncludeDomainAccountsOnly)
            {
                Saved_ReportsRow rowSaved_ReportsRow = (Saved_ReportsRow)this.NewRow();
                object[] columnValuesArray = new object[] {
                        null,
                        sName,
                        sConfigId,
                        bIncludeSubDirs,
                        bIncludeFiles,
                        sLevels,
                        sFilter,
                        bIncludeADGroups,
                        bIncludeLocalGroups,
                        bIncludePrimaryGroup,
                        sDirectoryName,
                        sIssuedBy,
                        dtIssuedOn,
                        sFileName,
                        bIncludeDomainAccountsOnly};
                rowSaved_ReportsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowSaved_ReportsRow);
                return rowSaved_ReportsRow;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public Saved_ReportsRow FindByiReportId(int iReportId)
            {
                return (Saved_ReportsRow)this.Rows.Find(new object[] {
                            iReportId});
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public virtual IEnumerator GetEnumerator()
            {
                return this.Rows.GetEnumerator();
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public override DataTable Clone()
            {
                Saved_ReportsDataTable cln = (Saved_ReportsDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            protected override DataTable CreateInstance()
            {
                return new Saved_ReportsDataTable();
            }

            [System.Diagnostics.DebuggerNonUserCode]
            internal void InitVars()
            {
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
            }

            [System.Diagnostics.DebuggerNonUserCode]
            private void InitClass()
            {
                this.columniReportId = new DataColumn("iReportId", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columniReportId);
                this.columnsName = new DataColumn("sName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnsName);
                this.columnsConfigId = new DataColumn("sConfigId", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnsConfigId);
                this.columnbIncludeSubDirs = new DataColumn("bIncludeSubDirs", typeof(bool), null, MappingType.Element);
                base.Columns.Add(this.columnbIncludeSubDirs);
                this.columnbIncludeFiles = new DataColumn("bIncludeFiles", typeof(bool), null, MappingType.Element);
                base.Columns.Add(this.columnbIncludeFiles);
                this.columnsLevels = new DataColumn("sLevels", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnsLevels);
                this.columnsFilter = new DataColumn("sFilter", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnsFilter);
                this.columnbIncludeADGroups = new DataColumn("bIncludeADGroups", typeof(bool), null, MappingType.Element);
                base.Columns.Add(this.columnbIncludeADGroups);
                this.columnbIncludeLocalGroups = new DataColumn("bIncludeLocalGroups", typeof(bool), null, MappingType.Element);
                base.Columns.Add(this.columnbIncludeLocalGroups);
                this.columnbIncludePrimaryGroup = new DataColumn("bIncludePrimaryGroup", typeof(bool), null, MappingType.Element);
                base.Columns.Add(this.columnbIncludePrimaryGroup);
                this.columnsDirectoryName = new DataColumn("sDirectoryName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnsDirectoryName);
                this.columnsIssuedBy = new DataColumn("sIssuedBy", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnsIssuedBy);
                this.columndtIssuedOn = new DataColumn("dtIssuedOn", typeof(DateTime), null, MappingType.Element);
                base.Columns.Add(this.columndtIssuedOn);
                this.columnsFileName = new DataColumn("sFileName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnsFileName);
                this.columnbIncludeDomainAccountsOnly = new DataColumn("bIncludeDomainAccountsOnly", typeof(bool), null, MappingType.Element);
                base.Columns.Add(this.columnbIncludeDomainAccountsOnly);
                this.Constraints.Add(new UniqueConstraint("Rep_PK", new DataColumn[] {
                                this.columniReportId}, true));
                this.columniReportId.AutoIncrement = true;
                this.columniReportId.AutoIncrementSeed = 1;
                this.columniReportId.AllowDBNull = false;
                this.columniReportId.Unique = true;
                this.columnsFileName.AllowDBNull = false;
                this.Locale = new System.Globalization.CultureInfo("en-US");
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public Saved_ReportsRow NewSaved_ReportsRow()
            {
                return (Saved_ReportsRow)this.NewRow();
            }

            [System.Diagnostics.DebuggerNonUserCode]
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new Saved_ReportsRow(builder);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            protected override Type GetRowType()
            {
                return typeof(Saved_ReportsRow);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            protected override void OnRowChanged(DataRowChangeEventArgs e)
            {
                base.OnRowChanged(e);
                if (this.Saved_ReportsRowChanged != null)
                {
                    this.Saved_ReportsRowChanged(this, new Saved_ReportsRowChangeEvent((Saved_ReportsRow)e.Row, e.Action));
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            protected override void OnRowChanging(DataRowChangeEventArgs e)
            {
                base.OnRowChanging(e);
                if (this.Saved_ReportsRowChanging != null)
                {
                    this.Saved_ReportsRowChanging(this, new Saved_ReportsRowChangeEvent((Saved_ReportsRow)e.Row, e.Action));
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            protected override void OnRowDeleted(DataRowChangeEventArgs e)
            {
                base.OnRowDeleted(e);
                if (this.Saved_ReportsRowDeleted != null)
                {
                    this.Saved_ReportsRowDeleted(this, new Saved_ReportsRowChangeEvent((Saved_ReportsRow)e.Row, e.Action));
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            protected override void OnRowDeleting(DataRowChangeEventArgs e)
            {
                base.OnRowDeleting(e);
                if (this.Saved_ReportsRowDeleting != null)
                {
                    this.Saved_ReportsRowDeleting(this, new Saved_ReportsRowChangeEvent((Saved_ReportsRow)e.Row, e.Action));
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public void RemoveSaved_ReportsRow(Saved_ReportsRow row)
            {
                this.Rows.Remove(row);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public static XmlSchemaComplexType GetTypedTableSchema(XmlSchemaSet xs)
            {
                XmlSchemaComplexType type = new XmlSchemaComplexType();
                XmlSchemaSequence sequence = new XmlSchemaSequence();
                dsSavedReports ds = new dsSavedReports();
                XmlSchemaAny any1 = new XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                XmlSchemaAny any2 = new XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                XmlSchemaAttribute attribute1 = new XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                XmlSchemaAttribute attribute2 = new XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "Saved_ReportsDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace))
                {
                    MemoryStream s1 = new MemoryStream();
                    MemoryStream s2 = new MemoryStream();
                    try
                    {
                        XmlSchema schema = null;
                        dsSchema.Write(s1);
                        for (IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); )
                        {
                            schema = (XmlSchema)schemas.Current;
                            s2.SetLength(0);
                            schema.Write(s2);
                            if (s1.Length == s2.Length)
                            {
                                s1.Position = 0;
                                s2.Position = 0;
                                for (; (s1.Position != s1.Length) && (s1.ReadByte() == s2.ReadByte()); )
                                {
                                    ;
                                }
                                if (s1.Position == s1.Length)
                                {
                                    return type;
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (s1 != null)
                        {
                            s1.Close();
                        }
                        if (s2 != null)
                        {
                            s2.Close();
                        }
                    }
                }
                xs.Add(dsSchema);
                return type;
            }
        }

        [Serializable]
        [XmlSchemaProvider("GetTypedTableSchema")]
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Reports_View_DatesDataTable : DataTable, IEnumerable
        {
            private DataColumn columniReportId;
            private DataColumn columndtViewDate;
            private DataColumn columnsClientIP;
            private DataColumn columnsViewUser;

            [System.Diagnostics.DebuggerNonUserCode]
            public Reports_View_DatesDataTable()
            {
                this.TableName = "Reports View Dates";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [System.Diagnostics.DebuggerNonUserCode]
            internal Reports_View_DatesDataTable(DataTable table)
            {
                this.TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                {
                    this.Locale = table.Locale;
                }
                if (table.Namespace != table.DataSet.Namespace)
                {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            protected Reports_View_DatesDataTable(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
                this.InitVars();
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DataColumn iReportIdColumn
            {
                get { return this.columniReportId; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DataColumn dtViewDateColumn
            {
                get { return this.columndtViewDate; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DataColumn sClientIPColumn
            {
                get { return this.columnsClientIP; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DataColumn sViewUserColumn
            {
                get { return this.columnsViewUser; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [Browsable(false)]
            public int Count
            {
                get { return this.Rows.Count; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public Reports_View_DatesRow this[int index]
            {
                get { return (Reports_View_DatesRow)this.Rows[index]; }
            }

            public event Reports_View_DatesRowChangeEventHandler Reports_View_DatesRowChanging;

            public event Reports_View_DatesRowChangeEventHandler Reports_View_DatesRowChanged;

            public event Reports_View_DatesRowChangeEventHandler Reports_View_DatesRowDeleting;

            public event Reports_View_DatesRowChangeEventHandler Reports_View_DatesRowDeleted;

            [System.Diagnostics.DebuggerNonUserCode]
            public void AddReports_View_DatesRow(Reports_View_DatesRow row)
            {
                this.Rows.Add(row);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public Reports_View_DatesRow AddReports_View_DatesRow(int iReportId, DateTime dtViewDate, string sClientIP, string sViewUser)
            {
                Reports_View_DatesRow rowReports_View_DatesRow = (Reports_View_DatesRow)this.NewRow();
                object[] columnValuesArray = new object[] {
                        iReportId,
                        dtViewDate,
                        sClientIP,
                        sViewUser};
                rowReports_View_DatesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowReports_View_DatesRow);
                return rowReports_View_DatesRow;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public Reports_View_DatesRow FindByiReportIddtViewDate(int iReportId, DateTime dtViewDate)
            {
                return (Reports_View_DatesRow)this.Rows.Find(new object[] {
                            iReportId,
                            dtViewDate});
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public virtual IEnumerator GetEnumerator()
            {
                return this.Rows.GetEnumerator();
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public override DataTable Clone()
            {
                Reports_View_DatesDataTable cln = (Reports_View_DatesDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            protected override DataTable CreateInstance()
            {
                return new Reports_View_DatesDataTable();
            }

            [System.Diagnostics.DebuggerNonUserCode]
            internal void InitVars()
            {
                this.columniReportId = base.Columns["iReportId"];
                this.columndtViewDate = base.Columns["dtViewDate"];
                this.columnsClientIP = base.Columns["sClientIP"];
                this.columnsViewUser = base.Columns["sViewUser"];
            }

            [System.Diagnostics.DebuggerNonUserCode]
            private void InitClass()
            {
                this.columniReportId = new DataColumn("iReportId", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columniReportId);
                this.columndtViewDate = new DataColumn("dtViewDate", typeof(DateTime), null, MappingType.Element);
                base.Columns.Add(this.columndtViewDate);
                this.columnsClientIP = new DataColumn("sClientIP", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnsClientIP);
                this.columnsViewUser = new DataColumn("sViewUser", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnsViewUser);
                this.Constraints.Add(new UniqueConstraint("constrait_ViewDates", new DataColumn[] {
                                this.columniReportId,
                                this.columndtViewDate}, true));
                this.columniReportId.AllowDBNull = false;
                this.columndtViewDate.AllowDBNull = false;
                this.Locale = new System.Globalization.CultureInfo("en-US");
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public Reports_View_DatesRow NewReports_View_DatesRow()
            {
                return (Reports_View_DatesRow)this.NewRow();
            }

            [System.Diagnostics.DebuggerNonUserCode]
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new Reports_View_DatesRow(builder);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            protected override Type GetRowType()
            {
                return typeof(Reports_View_DatesRow);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            protected override void OnRowChanged(DataRowChangeEventArgs e)
            {
                base.OnRowChanged(e);
                if (this.Reports_View_DatesRowChanged != null)
                {
                    this.Reports_View_DatesRowChanged(this, new Reports_View_DatesRowChangeEvent((Reports_View_DatesRow)e.Row, e.Action));
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            protected override void OnRowChanging(DataRowChangeEventArgs e)
            {
                base.OnRowChanging(e);
                if (this.Reports_View_DatesRowChanging != null)
                {
                    this.Reports_View_DatesRowChanging(this, new Reports_View_DatesRowChangeEvent((Reports_View_DatesRow)e.Row, e.Action));
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            protected override void OnRowDeleted(DataRowChangeEventArgs e)
            {
                base.OnRowDeleted(e);
                if (this.Reports_View_DatesRowDeleted != null)
                {
                    this.Reports_View_DatesRowDeleted(this, new Reports_View_DatesRowChangeEvent((Reports_View_DatesRow)e.Row, e.Action));
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            protected override void OnRowDeleting(DataRowChangeEventArgs e)
            {
                base.OnRowDeleting(e);
                if (this.Reports_View_DatesRowDeleting != null)
                {
                    this.Reports_View_DatesRowDeleting(this, new Reports_View_DatesRowChangeEvent((Reports_View_DatesRow)e.Row, e.Action));
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public void RemoveReports_View_DatesRow(Reports_View_DatesRow row)
            {
                this.Rows.Remove(row);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public static XmlSchemaComplexType GetTypedTableSchema(XmlSchemaSet xs)
            {
                XmlSchemaComplexType type = new XmlSchemaComplexType();
                XmlSchemaSequence sequence = new XmlSchemaSequence();
                dsSavedReports ds = new dsSavedReports();
                XmlSchemaAny any1 = new XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                XmlSchemaAny any2 = new XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                XmlSchemaAttribute attribute1 = new XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                XmlSchemaAttribute attribute2 = new XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "Reports_View_DatesDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace))
                {
                    MemoryStream s1 = new MemoryStream();
                    MemoryStream s2 = new MemoryStream();
                    try
                    {
                        XmlSchema schema = null;
                        dsSchema.Write(s1);
                        for (IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); )
                        {
                            schema = (XmlSchema)schemas.Current;
                            s2.SetLength(0);
                            schema.Write(s2);
                            if (s1.Length == s2.Length)
                            {
                                s1.Position = 0;
                                s2.Position = 0;
                                for (; (s1.Position != s1.Length) && (s1.ReadByte() == s2.ReadByte()); )
                                {
                                    ;
                                }
                                if (s1.Position == s1.Length)
                                {
                                    return type;
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (s1 != null)
                        {
                            s1.Close();
                        }
                        if (s2 != null)
                        {
                            s2.Close();
                        }
                    }
                }
                xs.Add(dsSchema);
                return type;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Saved_ReportsRow : DataRow
        {
            private Saved_ReportsDataTable tableSaved_Reports;

            [System.Diagnostics.DebuggerNonUserCode]
            internal Saved_ReportsRow(DataRowBuilder rb)
                : base(rb)
            {
                this.tableSaved_Reports = (Saved_ReportsDataTable)this.Table;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public int iReportId
            {
                get { return (int)this[this.tableSaved_Reports.iReportIdColumn]; }
                set { this[this.tableSaved_Reports.iReportIdColumn] = value; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public string sName
            {
                get
                {
                    try
                    {
                        return (string)this[this.tableSaved_Reports.sNameColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'sName' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set { this[this.tableSaved_Reports.sNameColumn] = value; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public string sConfigId
            {
                get
                {
                    try
                    {
                        return (string)this[this.tableSaved_Reports.sConfigIdColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'sConfigId' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set { this[this.tableSaved_Reports.sConfigIdColumn] = value; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public bool bIncludeSubDirs
            {
                get
                {
                    try
                    {
                        return (bool)this[this.tableSaved_Reports.bIncludeSubDirsColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'bIncludeSubDirs' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set { this[this.tableSaved_Reports.bIncludeSubDirsColumn] = value; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public bool bIncludeFiles
            {
                get
                {
                    try
                    {
                        return (bool)this[this.tableSaved_Reports.bIncludeFilesColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'bIncludeFiles' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set { this[this.tableSaved_Reports.bIncludeFilesColumn] = value; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public string sLevels
            {
                get
                {
                    try
                    {
                        return (string)this[this.tableSaved_Reports.sLevelsColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'sLevels' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set { this[this.tableSaved_Reports.sLevelsColumn] = value; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public string sFilter
            {
                get
                {
                    try
                    {
                        return (string)this[this.tableSaved_Reports.sFilterColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'sFilter' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set { this[this.tableSaved_Reports.sFilterColumn] = value; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public bool bIncludeADGroups
            {
                get
                {
                    try
                    {
                        return (bool)this[this.tableSaved_Reports.bIncludeADGroupsColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'bIncludeADGroups' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set { this[this.tableSaved_Reports.bIncludeADGroupsColumn] = value; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public bool bIncludeLocalGroups
            {
                get
                {
                    try
                    {
                        return (bool)this[this.tableSaved_Reports.bIncludeLocalGroupsColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'bIncludeLocalGroups' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set { this[this.tableSaved_Reports.bIncludeLocalGroupsColumn] = value; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public bool bIncludePrimaryGroup
            {
                get
                {
                    try
                    {
                        return (bool)this[this.tableSaved_Reports.bIncludePrimaryGroupColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'bIncludePrimaryGroup' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set { this[this.tableSaved_Reports.bIncludePrimaryGroupColumn] = value; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public string sDirectoryName
            {
                get
                {
                    try
                    {
                        return (string)this[this.tableSaved_Reports.sDirectoryNameColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'sDirectoryName' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set { this[this.tableSaved_Reports.sDirectoryNameColumn] = value; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public string sIssuedBy
            {
                get
                {
                    try
                    {
                        return (string)this[this.tableSaved_Reports.sIssuedByColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'sIssuedBy' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set { this[this.tableSaved_Reports.sIssuedByColumn] = value; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DateTime dtIssuedOn
            {
                get
                {
                    try
                    {
                        return (DateTime)this[this.tableSaved_Reports.dtIssuedOnColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'dtIssuedOn' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set { this[this.tableSaved_Reports.dtIssuedOnColumn] = value; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public string sFileName
            {
                get { return (string)this[this.tableSaved_Reports.sFileNameColumn]; }
                set { this[this.tableSaved_Reports.sFileNameColumn] = value; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public bool bIncludeDomainAccountsOnly
            {
                get
                {
                    try
                    {
                        return (bool)this[this.tableSaved_Reports.bIncludeDomainAccountsOnlyColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'bIncludeDomainAccountsOnly' in table 'Saved Reports' is DBNull.", e);
                    }
                }
                set { this[this.tableSaved_Reports.bIncludeDomainAccountsOnlyColumn] = value; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public bool IssNameNull()
            {
                return this.IsNull(this.tableSaved_Reports.sNameColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public void SetsNameNull()
            {
                this[this.tableSaved_Reports.sNameColumn] = Convert.DBNull;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public bool IssConfigIdNull()
            {
                return this.IsNull(this.tableSaved_Reports.sConfigIdColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public void SetsConfigIdNull()
            {
                this[this.tableSaved_Reports.sConfigIdColumn] = Convert.DBNull;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public bool IsbIncludeSubDirsNull()
            {
                return this.IsNull(this.tableSaved_Reports.bIncludeSubDirsColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public void SetbIncludeSubDirsNull()
            {
                this[this.tableSaved_Reports.bIncludeSubDirsColumn] = Convert.DBNull;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public bool IsbIncludeFilesNull()
            {
                return this.IsNull(this.tableSaved_Reports.bIncludeFilesColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public void SetbIncludeFilesNull()
            {
                this[this.tableSaved_Reports.bIncludeFilesColumn] = Convert.DBNull;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public bool IssLevelsNull()
            {
                return this.IsNull(this.tableSaved_Reports.sLevelsColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public void SetsLevelsNull()
            {
                this[this.tableSaved_Reports.sLevelsColumn] = Convert.DBNull;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public bool IssFilterNull()
            {
                return this.IsNull(this.tableSaved_Reports.sFilterColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public void SetsFilterNull()
            {
                this[this.tableSaved_Reports.sFilterColumn] = Convert.DBNull;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public bool IsbIncludeADGroupsNull()
            {
                return this.IsNull(this.tableSaved_Reports.bIncludeADGroupsColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public void SetbIncludeADGroupsNull()
            {
                this[this.tableSaved_Reports.bIncludeADGroupsColumn] = Convert.DBNull;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public bool IsbIncludeLocalGroupsNull()
            {
                return this.IsNull(this.tableSaved_Reports.bIncludeLocalGroupsColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public void SetbIncludeLocalGroupsNull()
            {
                this[this.tableSaved_Reports.bIncludeLocalGroupsColumn] = Convert.DBNull;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public bool IsbIncludePrimaryGroupNull()
            {
                return this.IsNull(this.tableSaved_Reports.bIncludePrimaryGroupColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public void SetbIncludePrimaryGroupNull()
            {
                this[this.tableSaved_Reports.bIncludePrimaryGroupColumn] = Convert.DBNull;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public bool IssDirectoryNameNull()
            {
                return this.IsNull(this.tableSaved_Reports.sDirectoryNameColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public void SetsDirectoryNameNull()
            {
                this[this.tableSaved_Reports.sDirectoryNameColumn] = Convert.DBNull;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public bool IssIssuedByNull()
            {
                return this.IsNull(this.tableSaved_Reports.sIssuedByColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public void SetsIssuedByNull()
            {
                this[this.tableSaved_Reports.sIssuedByColumn] = Convert.DBNull;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public bool IsdtIssuedOnNull()
            {
                return this.IsNull(this.tableSaved_Reports.dtIssuedOnColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public void SetdtIssuedOnNull()
            {
                this[this.tableSaved_Reports.dtIssuedOnColumn] = Convert.DBNull;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public bool IsbIncludeDomainAccountsOnlyNull()
            {
                return this.IsNull(this.tableSaved_Reports.bIncludeDomainAccountsOnlyColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public void SetbIncludeDomainAccountsOnlyNull()
            {
                this[this.tableSaved_Reports.bIncludeDomainAccountsOnlyColumn] = Convert.DBNull;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Reports_View_DatesRow : DataRow
        {
            private Reports_View_DatesDataTable tableReports_View_Dates;

            [System.Diagnostics.DebuggerNonUserCode]
            internal Reports_View_DatesRow(DataRowBuilder rb)
                : base(rb)
            {
                this.tableReports_View_Dates = (Reports_View_DatesDataTable)this.Table;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public int iReportId
            {
                get { return (int)this[this.tableReports_View_Dates.iReportIdColumn]; }
                set { this[this.tableReports_View_Dates.iReportIdColumn] = value; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DateTime dtViewDate
            {
                get { return (DateTime)this[this.tableReports_View_Dates.dtViewDateColumn]; }
                set { this[this.tableReports_View_Dates.dtViewDateColumn] = value; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public string sClientIP
            {
                get
                {
                    try
                    {
                        return (string)this[this.tableReports_View_Dates.sClientIPColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'sClientIP' in table 'Reports View Dates' is DBNull.", e);
                    }
                }
                set { this[this.tableReports_View_Dates.sClientIPColumn] = value; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public string sViewUser
            {
                get
                {
                    try
                    {
                        return (string)this[this.tableReports_View_Dates.sViewUserColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'sViewUser' in table 'Reports View Dates' is DBNull.", e);
                    }
                }
                set { this[this.tableReports_View_Dates.sViewUserColumn] = value; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public bool IssClientIPNull()
            {
                return this.IsNull(this.tableReports_View_Dates.sClientIPColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public void SetsClientIPNull()
            {
                this[this.tableReports_View_Dates.sClientIPColumn] = Convert.DBNull;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public bool IssViewUserNull()
            {
                return this.IsNull(this.tableReports_View_Dates.sViewUserColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public void SetsViewUserNull()
            {
                this[this.tableReports_View_Dates.sViewUserColumn] = Convert.DBNull;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Saved_ReportsRowChangeEvent : EventArgs
        {
            private Saved_ReportsRow eventRow;

            private DataRowAction eventAction;

            [System.Diagnostics.DebuggerNonUserCode]
            public Saved_ReportsRowChangeEvent(Saved_ReportsRow row, DataRowAction action)
            {
                this.eventRow = row;
                this.eventAction = action;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public Saved_ReportsRow Row
            {
                get { return this.eventRow; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DataRowAction Action
            {
                get { return this.eventAction; }
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Reports_View_DatesRowChangeEvent : EventArgs
        {
            private Reports_View_DatesRow eventRow;

            private DataRowAction eventAction;

            [System.Diagnostics.DebuggerNonUserCode]
            public Reports_View_DatesRowChangeEvent(Reports_View_DatesRow row, DataRowAction action)
            {
                this.eventRow = row;
                this.eventAction = action;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public Reports_View_DatesRow Row
            {
                get { return this.eventRow; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DataRowAction Action
            {
                get { return this.eventAction; }
            }
        }
    }
}
