/*
 * Holds four named tables of harvest settings in one in-memory DataSet: HarvestOptions, Set,
 * metadataFormat and DateStamp. Each table is a typed DataTable with its own typed row class, and
 * its row-change events are passed on as typed events through a matching EventArgs class and
 * delegate. ListSets builds the full schema itself when created empty. When it is restored from a
 * serialized schema or from XML, it rebuilds the typed tables from a plain DataSet, merges the
 * columns and rows in, and then calls InitVars. InitVars repoints the cached table and column
 * fields, and the typed properties and row accessors read those fields, so it must run after any
 * change to the schema.
 */
namespace HarvestManager {
  using System;
  using System.Data;
  using System.Xml;
  using System.Runtime.Serialization;

  /// <summary>
  ///Represents a strongly typed in-memory cache of data.
  ///</summary>
  [global::System.Serializable ()]
  [global::System.ComponentModel.DesignerCategoryAttribute ("code")]
  [global::System.ComponentModel.ToolboxItem (true)]
  [global::System.Diagnostics.DebuggerStepThrough ()]
  public class ListSets : DataSet {

    /// <summary>
    /// Cached reference to the HarvestOptions table. InitClass or InitVars sets it. After
    /// deserialization it is null if the incoming schema had no such table, and so is the
    /// HarvestOptions property.
    /// </summary>
    private HarvestOptionsDataTable tableHarvestOptions;

    /// <summary>
    /// Cached reference to the Set table. Filled and cleared the same way as tableHarvestOptions.
    /// </summary>
    private SetDataTable tableSet;

    /// <summary>
    /// Cached reference to the metadataFormat table. Filled and cleared the same way as
    /// tableHarvestOptions.
    /// </summary>
    private metadataFormatDataTable tablemetadataFormat;

    /// <summary>
    /// Cached reference to the DateStamp table. Filled and cleared the same way as
    /// tableHarvestOptions.
    /// </summary>
    private DateStampDataTable tableDateStamp;

    /// <summary>
    /// Creates an empty set with all four tables already in place. InitClass runs before the
    /// handler is attached, so its four Tables.Add calls do not reach SchemaChanged.
    /// </summary>
    public ListSets () {
      this.InitClass ();
      // One handler serves both the Tables and Relations collections. Whenever a table or relation
      // is removed, the cached fields are rebuilt by name.
      System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler1 = new System.ComponentModel.CollectionChangeEventHandler (this.SchemaChanged);
      this.Tables.CollectionChanged += schemaChangedHandler1;
      this.Relations.CollectionChanged += schemaChangedHandler1;
    }

    /// <summary>
    /// Deserialization constructor. It rebuilds the schema first and then lets the base class load
    /// the row data from the same SerializationInfo, which is the order the rows need so that their
    /// columns already exist.
    /// </summary>
    protected ListSets (SerializationInfo info, StreamingContext context) {
      // The schema arrives as one XSD string stored under "XmlSchema". When that entry is null,
      // the default schema from InitClass is used instead.
      string strSchema = ((string)(info.GetValue ("XmlSchema", typeof (string))));
      if ((strSchema != null)) {
        // The schema is read into a plain DataSet first, so each typed table below can copy the
        // settings of the incoming table of the same name.
        DataSet ds = new DataSet ();
        ds.ReadXmlSchema (new System.Xml.XmlTextReader (new System.IO.StringReader (strSchema)));
        // A typed table is added only if the incoming schema has a table with that name. The typed
        // copy takes the name and table settings but no columns; Merge adds those later.
        if ((ds.Tables ["HarvestOptions"] != null)) {
          this.Tables.Add (new HarvestOptionsDataTable (ds.Tables ["HarvestOptions"]));
        }
        if ((ds.Tables ["Set"] != null)) {
          this.Tables.Add (new SetDataTable (ds.Tables ["Set"]));
        }
        if ((ds.Tables ["metadataFormat"] != null)) {
          this.Tables.Add (new metadataFormatDataTable (ds.Tables ["metadataFormat"]));
        }
        if ((ds.Tables ["DateStamp"] != null)) {
          this.Tables.Add (new DateStampDataTable (ds.Tables ["DateStamp"]));
        }
        // The set-level settings of the incoming schema replace the defaults that InitClass would
        // have set, so, for example, a restored Locale is kept rather than reset to en-US.
        this.DataSetName = ds.DataSetName;
        this.Prefix = ds.Prefix;
        this.Namespace = ds.Namespace;
        this.Locale = ds.Locale;
        this.CaseSensitive = ds.CaseSensitive;
        this.EnforceConstraints = ds.EnforceConstraints;
        // Merge with MissingSchemaAction.Add copies the incoming columns into the matching typed
        // tables, which have none yet. It also adds any other tables or relations the schema
        // holds. With preserveChanges false, incoming values win.
        this.Merge (ds, false, System.Data.MissingSchemaAction.Add);
        // Without this call every cached table and column field would stay null, and the typed
        // properties and row accessors would not find their data.
        this.InitVars ();
      }
      else {
        // No schema was stored, so the fixed four-table schema is built the same way as in the
        // default constructor.
        this.InitClass ();
      }
      // Loads the serialized rows into the tables that now exist.
      this.GetSerializationData (info, context);
      System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new System.ComponentModel.CollectionChangeEventHandler (this.SchemaChanged);
      this.Tables.CollectionChanged += schemaChangedHandler;
      this.Relations.CollectionChanged += schemaChangedHandler;
    }

    /// <summary>
    /// Returns the cached field, not a lookup by name. It is correct only as long as InitVars has
    /// run since the last change to the schema, and it is null when no HarvestOptions table is
    /// present.
    /// </summary>
    [global::System.ComponentModel.Browsable (false)]
    [global::System.ComponentModel.DesignerSerializationVisibility (global::System.ComponentModel.DesignerSerializationVisibility.Content)]
    public HarvestOptionsDataTable HarvestOptions {
      get {
        return this.tableHarvestOptions;
            }
        }

        /// <summary>
        /// Same cached-field rule as HarvestOptions, for the Set table.
        /// </summary>
        [global::System.ComponentModel.Browsable (false)]
        [global::System.ComponentModel.DesignerSerializationVisibility (global::System.ComponentModel.DesignerSerializationVisibility.Content)]
    public SetDataTable Set {
      get {
        return this.tableSet;
            }
        }

        /// <summary>
        /// Same cached-field rule as HarvestOptions, for the metadataFormat table.
        /// </summary>
        [global::System.ComponentModel.Browsable (false)]
        [global::System.ComponentModel.DesignerSerializationVisibility (global::System.ComponentModel.DesignerSerializationVisibility.Content)]
    public metadataFormatDataTable metadataFormat {
      get {
        return this.tablemetadataFormat;
            }
        }

        /// <summary>
        /// Same cached-field rule as HarvestOptions, for the DateStamp table.
        /// </summary>
        [global::System.ComponentModel.Browsable (false)]
        [global::System.ComponentModel.DesignerSerializationVisibility (global::System.ComponentModel.DesignerSerializationVisibility.Content)]
    public DateStampDataTable DateStamp {
      get {
        return this.tableDateStamp;
            }
        }

    /// <summary>
    /// The base clone copies only the schema. InitVars then points the copy's cached fields at the
    /// copy's own tables, found by name, so they do not stay unset.
    /// </summary>
    public override DataSet Clone () {
      ListSets cln = ((ListSets)(base.Clone ()));
      cln.InitVars ();
      return cln;
    }

    /// <summary>
    /// Returning false keeps the component model from saving the Tables collection. The typed table
    /// properties are marked for content serialization instead.
    /// </summary>
    protected override bool ShouldSerializeTables () {
      return false;
    }

    /// <summary>
    /// Returning false keeps the component model from saving the Relations collection, just as
    /// ShouldSerializeTables does for Tables.
    /// </summary>
    protected override bool ShouldSerializeRelations () {
      return false;
        }

        /// <summary>
        /// Replaces the whole content from XML. It follows the same steps as the deserialization
        /// constructor, but the schema and the rows come from one reader, so a single ReadXml on a
        /// plain DataSet loads both.
        /// </summary>
        protected override void ReadXmlSerializable (XmlReader reader) {
      // Reset clears the current tables first. Adding a second table named HarvestOptions, for
      // example, would otherwise fail because the name is already taken.
      this.Reset ();
      DataSet ds = new DataSet ();
      ds.ReadXml (reader);
      if ((ds.Tables ["HarvestOptions"] != null)) {
        this.Tables.Add (new HarvestOptionsDataTable (ds.Tables ["HarvestOptions"]));
      }
      if ((ds.Tables ["Set"] != null)) {
        this.Tables.Add (new SetDataTable (ds.Tables ["Set"]));
      }
      if ((ds.Tables ["metadataFormat"] != null)) {
        this.Tables.Add (new metadataFormatDataTable (ds.Tables ["metadataFormat"]));
      }
      if ((ds.Tables ["DateStamp"] != null)) {
        this.Tables.Add (new DateStampDataTable (ds.Tables ["DateStamp"]));
      }
      this.DataSetName = ds.DataSetName;
      this.Prefix = ds.Prefix;
      this.Namespace = ds.Namespace;
      this.Locale = ds.Locale;
      this.CaseSensitive = ds.CaseSensitive;
      this.EnforceConstraints = ds.EnforceConstraints;
      this.Merge (ds, false, System.Data.MissingSchemaAction.Add);
      this.InitVars ();
    }

    /// <summary>
    /// Builds the schema returned for XML serialization. It writes the current schema as XSD into
    /// memory and parses that text back as an XmlSchema object.
    /// </summary>
    protected override global::System.Xml.Schema.XmlSchema GetSchemaSerializable () {
      System.IO.MemoryStream stream = new System.IO.MemoryStream ();
      this.WriteXmlSchema (new XmlTextWriter (stream, null));
      // The writer leaves the stream positioned at its end. Rewinding to 0 lets XmlSchema.Read
      // start at the first byte instead of finding nothing to read.
      stream.Position = 0;
      return global::System.Xml.Schema.XmlSchema.Read (new XmlTextReader (stream), null);
    }

    /// <summary>
    /// Looks each table up by name and casts it to its typed class, then lets that table rebind its
    /// own column fields. A missing table leaves its field null and is skipped. A table under one
    /// of these names that is not of the typed class makes the cast throw.
    /// </summary>
    internal void InitVars () {
      this.tableHarvestOptions = ((HarvestOptionsDataTable)(this.Tables ["HarvestOptions"]));
      if ((this.tableHarvestOptions != null)) {
        this.tableHarvestOptions.InitVars ();
      }
      this.tableSet = ((SetDataTable)(this.Tables ["Set"]));
      if ((this.tableSet != null)) {
        this.tableSet.InitVars ();
      }
      this.tablemetadataFormat = ((metadataFormatDataTable)(this.Tables ["metadataFormat"]));
      if ((this.tablemetadataFormat != null)) {
        this.tablemetadataFormat.InitVars ();
      }
      this.tableDateStamp = ((DateStampDataTable)(this.Tables ["DateStamp"]));
      if ((this.tableDateStamp != null)) {
        this.tableDateStamp.InitVars ();
      }
    }

    /// <summary>
    /// Builds the default schema: the set-level settings and one new typed table of each kind, each
    /// of which creates its own columns.
    /// </summary>
    private void InitClass () {
      this.DataSetName = "ListSets";
      this.Prefix = "";
      this.Namespace = "";
      // A fixed en-US culture governs string comparison and sorting inside the set, whatever the
      // culture of the machine.
      this.Locale = new System.Globalization.CultureInfo ("en-US");
      this.CaseSensitive = false;
      // With constraint checking off, merges and loads skip unique and foreign-key validation.
      this.EnforceConstraints = false;
      this.tableHarvestOptions = new HarvestOptionsDataTable ();
      this.Tables.Add (this.tableHarvestOptions);
      this.tableSet = new SetDataTable ();
      this.Tables.Add (this.tableSet);
      this.tablemetadataFormat = new metadataFormatDataTable ();
        this.Tables.Add (this.tablemetadataFormat);
      this.tableDateStamp = new DateStampDataTable ();
        this.Tables.Add (this.tableDateStamp);
    }

    /// <summary>
    /// The component model finds this method by its name, ShouldSerialize followed by the property
    /// name. Returning false keeps the HarvestOptions property from being saved on its own.
    /// </summary>
    private bool ShouldSerializeHarvestOptions () {
      return false;
    }

    /// <summary>
    /// Same as ShouldSerializeHarvestOptions, for the Set property.
    /// </summary>
    private bool ShouldSerializeSet () {
      return false;
    }

    /// <summary>
    /// Same as ShouldSerializeHarvestOptions, for the metadataFormat property.
    /// </summary>
    private bool ShouldSerializemetadataFormat () {
      return false;
    }

    /// <summary>
    /// Same as ShouldSerializeHarvestOptions, for the DateStamp property.
    /// </summary>
    private bool ShouldSerializeDateStamp () {
      return false;
    }

    /// <summary>
    /// Shared handler for changes to the Tables and Relations collections.
    /// </summary>
    private void SchemaChanged (object sender, System.ComponentModel.CollectionChangeEventArgs e) {
       // Only removals rebuild the cached fields. A table added later is not picked up until
       // InitVars runs again, for example through Clone or ReadXmlSerializable.
       if ((e.Action == System.ComponentModel.CollectionChangeAction.Remove)) {
         this.InitVars ();
       }
      }

    /// <summary>
    ///Represents the strongly named DataTable class.
    ///</summary>
    [global::System.Diagnostics.DebuggerStepThrough ()]
    public class HarvestOptionsDataTable : DataTable, global::System.Collections.IEnumerable {

      /// <summary>
      /// Cached column references that the row properties use. InitClass or InitVars sets them, and
      /// each one is null if its column is missing.
      /// </summary>
      private DataColumn columnSetOption;

      private DataColumn columnDateStampOption;

      private DataColumn columnMetadataFormatOption;

        private DataColumn columnLastDateStamp;

      /// <summary>
      /// Builds an empty HarvestOptions table with its four columns and their defaults.
      /// </summary>
      internal HarvestOptionsDataTable () : 
              base ("HarvestOptions") {
        this.InitClass ();
      }

      /// <summary>
      /// Copies settings from a schema-only table read from XSD. No columns are created here; Merge
      /// adds them afterwards, and ListSets.InitVars then binds the column fields.
      /// </summary>
      internal HarvestOptionsDataTable (DataTable table) : 
              base (table.TableName) {
        // CaseSensitive, Locale and Namespace are set only when the source table differs from its
        // own DataSet. Otherwise they stay unset and keep following the owning ListSets.
        if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
          this.CaseSensitive = table.CaseSensitive;
        }
        // Cultures are compared by name. For example, "en-US" against "en-US" leaves Locale unset,
        // so the table uses the set's locale.
        if ((table.Locale.ToString () != table.DataSet.Locale.ToString ())) {
          this.Locale = table.Locale;
        }
        if ((table.Namespace != table.DataSet.Namespace)) {
          this.Namespace = table.Namespace;
        }
        this.Prefix = table.Prefix;
        this.MinimumCapacity = table.MinimumCapacity;
        this.DisplayExpression = table.DisplayExpression;
      }

      /// <summary>
      /// Number of rows currently in the Rows collection, including any marked Deleted but not yet
      /// accepted.
      /// </summary>
      [global::System.ComponentModel.Browsable (false)]
      public int Count {
        get {
          return this.Rows.Count;
        }
      }

      /// <summary>
      /// Internal accessors so that HarvestOptionsRow can read and write its cells by column object
      /// rather than by name.
      /// </summary>
      internal DataColumn SetOptionColumn {
        get {
          return this.columnSetOption;
        }
      }

      internal DataColumn DateStampOptionColumn {
        get {
          return this.columnDateStampOption;
        }
      }

      internal DataColumn MetadataFormatOptionColumn {
        get {
          return this.columnMetadataFormatOption;
        }
      }

      internal DataColumn LastDateStampColumn {
        get {
          return this.columnLastDateStamp;
        }
      }

      /// <summary>
      /// Typed access by position. It casts the row found in Rows and throws for an index outside 0
      /// to Count-1.
      /// </summary>
      public HarvestOptionsRow this [int index] {
        get {
          return ((HarvestOptionsRow)(this.Rows [index]));
        }
      }

      /// <summary>
      /// Typed versions of the four DataTable row events. Each is raised after the base event, and
      /// only when it has subscribers.
      /// </summary>
      public event HarvestOptionsRowChangeEventHandler HarvestOptionsRowChanged;

      public event HarvestOptionsRowChangeEventHandler HarvestOptionsRowChanging;

      public event HarvestOptionsRowChangeEventHandler HarvestOptionsRowDeleted;

      public event HarvestOptionsRowChangeEventHandler HarvestOptionsRowDeleting;

      /// <summary>
      /// The row must have come from this table, through NewHarvestOptionsRow, and must not already
      /// be attached; Rows.Add throws otherwise.
      /// </summary>
      public void AddHarvestOptionsRow (HarvestOptionsRow row) {
        this.Rows.Add (row);
      }

      /// <summary>
      /// Creates, fills and adds a row in one call. The values are placed by position, so their
      /// order must match the column order.
      /// </summary>
      public HarvestOptionsRow AddHarvestOptionsRow (int SetOption, int DateStampOption, int MetadataFormatOption, string LastDateStamp) {
        HarvestOptionsRow rowHarvestOptionsRow = ((HarvestOptionsRow)(this.NewRow ()));
        // Positions follow the Columns collection: with the schema from InitClass, SetOption is
        // first and LastDateStamp is fourth. A table whose columns came from Merge may hold them
        // in another order.
        rowHarvestOptionsRow.ItemArray = new object [] {
                        SetOption,
                        DateStampOption,
                        MetadataFormatOption,
                        LastDateStamp};
        this.Rows.Add (rowHarvestOptionsRow);
        return rowHarvestOptionsRow;
      }

      /// <summary>
      /// Enumerates the underlying DataRow objects. Callers cast each one to HarvestOptionsRow.
      /// </summary>
      public global::System.Collections.IEnumerator GetEnumerator () {
        return this.Rows.GetEnumerator ();
      }

      /// <summary>
      /// Copies the schema through CreateInstance, then rebinds the column fields to the copy's
      /// columns.
      /// </summary>
      public override DataTable Clone () {
        HarvestOptionsDataTable cln = ((HarvestOptionsDataTable)(base.Clone ()));
        cln.InitVars ();
        return cln;
      }

      /// <summary>
      /// The base Clone and Copy call this to make a new instance. Returning the typed class keeps
      /// the copy typed and gives it the columns from InitClass.
      /// </summary>
      protected override DataTable CreateInstance () {
        return new HarvestOptionsDataTable ();
      }

      /// <summary>
      /// Rebinds the column fields by name after columns are added from outside, as by Merge. A
      /// name that is not found leaves its field null.
      /// </summary>
      internal void InitVars () {
        this.columnSetOption = base.Columns ["SetOption"];
        this.columnDateStampOption = base.Columns ["DateStampOption"];
        this.columnMetadataFormatOption = base.Columns ["MetadataFormatOption"];
        this.columnLastDateStamp = base.Columns ["LastDateStamp"];
      }

      /// <summary>
      /// Creates the four columns in a fixed order; that order is the ItemArray order in
      /// AddHarvestOptionsRow.
      /// </summary>
      private void InitClass () {
        this.columnSetOption = new DataColumn ("SetOption", typeof (int), null, System.Data.MappingType.Element);
        base.Columns.Add (this.columnSetOption);
        this.columnDateStampOption = new DataColumn ("DateStampOption", typeof (int), null, System.Data.MappingType.Element);
        base.Columns.Add (this.columnDateStampOption);
        this.columnMetadataFormatOption = new DataColumn ("MetadataFormatOption", typeof (int), null, System.Data.MappingType.Element);
        base.Columns.Add (this.columnMetadataFormatOption);
        this.columnLastDateStamp = new DataColumn ("LastDateStamp", typeof (string), null, System.Data.MappingType.Element);
        base.Columns.Add (this.columnLastDateStamp);
        // New rows start with 0 in the three integer options. LastDateStamp has no default, so it
        // starts as DBNull.
        this.columnSetOption.DefaultValue = ((int)(0));
        this.columnDateStampOption.DefaultValue = ((int)(0));
        this.columnMetadataFormatOption.DefaultValue = ((int)(0));
        this.columnLastDateStamp.Caption = "Last datestamp that resulted in a valid GetRecord";
      }

      /// <summary>
      /// NewRow gives a detached row that already holds the column defaults. It stays outside the
      /// table until it is passed to AddHarvestOptionsRow.
      /// </summary>
      public HarvestOptionsRow NewHarvestOptionsRow () {
        return ((HarvestOptionsRow)(this.NewRow ()));
      }

      /// <summary>
      /// Makes NewRow and row loading create HarvestOptionsRow objects, which is what lets every
      /// cast to HarvestOptionsRow in this table succeed.
      /// </summary>
      protected override DataRow NewRowFromBuilder (DataRowBuilder builder) {
        return new HarvestOptionsRow (builder);
      }

      protected override global::System.Type GetRowType () {
        return typeof (HarvestOptionsRow);
      }

      /// <summary>
      /// The base event fires first, then the typed event, which carries the same row and action.
      /// </summary>
      protected override void OnRowChanged (DataRowChangeEventArgs e) {
        base.OnRowChanged (e);
        if ((this.HarvestOptionsRowChanged != null)) {
          this.HarvestOptionsRowChanged (this, new HarvestOptionsRowChangeEvent (((HarvestOptionsRow)(e.Row)), e.Action));
        }
      }

      /// <summary>
      /// Same pattern as OnRowChanged, raised before a change is committed.
      /// </summary>
      protected override void OnRowChanging (DataRowChangeEventArgs e) {
        base.OnRowChanging (e);
        if ((this.HarvestOptionsRowChanging != null)) {
          this.HarvestOptionsRowChanging (this, new HarvestOptionsRowChangeEvent (((HarvestOptionsRow)(e.Row)), e.Action));
        }
      }

      /// <summary>
      /// Same pattern as OnRowChanged, raised after a row is deleted.
      /// </summary>
      protected override void OnRowDeleted (DataRowChangeEventArgs e) {
        base.OnRowDeleted (e);
        if ((this.HarvestOptionsRowDeleted != null)) {
          this.HarvestOptionsRowDeleted (this, new HarvestOptionsRowChangeEvent (((HarvestOptionsRow)(e.Row)), e.Action));
        }
      }

      /// <summary>
      /// Same pattern as OnRowChanged, raised before a row is deleted.
      /// </summary>
      protected override void OnRowDeleting (DataRowChangeEventArgs e) {
        base.OnRowDeleting (e);
        if ((this.HarvestOptionsRowDeleting != null)) {
          this.HarvestOptionsRowDeleting (this, new HarvestOptionsRowChangeEvent (((HarvestOptionsRow)(e.Row)), e.Action));
        }
      }

      /// <summary>
      /// Removes the row from Rows at once, rather than only marking it Deleted.
      /// </summary>
      public void RemoveHarvestOptionsRow (HarvestOptionsRow row) {
          this.Rows.Remove (row);
        }
    }

    /// <summary>
    ///Represents strongly named DataRow class.
    ///</summary>
    [global::System.Diagnostics.DebuggerStepThrough ()]
    public class HarvestOptionsRow : DataRow {

      /// <summary>
      /// The owning table, cast once when the row is built, so each property can reach the column
      /// fields.
      /// </summary>
      private HarvestOptionsDataTable tableHarvestOptions;

      /// <summary>
      /// Called only through NewRowFromBuilder, so this.Table is always a HarvestOptionsDataTable.
      /// </summary>
      internal HarvestOptionsRow (DataRowBuilder rb) : 
              base (rb) {
        this.tableHarvestOptions = ((HarvestOptionsDataTable)(this.Table));
      }

      /// <summary>
      /// Reads the SetOption cell as an int. A DBNull cell cannot be cast to int; the
      /// InvalidCastException is rethrown as a StrongTypingException. Call IsSetOptionNull first
      /// when the value may be missing.
      /// </summary>
      public int SetOption {
        get {
          try {
            return ((int)(this [this.tableHarvestOptions.SetOptionColumn]));
          } catch (global::System.InvalidCastException e) {
            throw new StrongTypingException ("Cannot get value because it is DBNull.", e);
          }
        }
        set {
          this [this.tableHarvestOptions.SetOptionColumn] = value;
        }
      }

      /// <summary>
      /// Same typed read and DBNull rule as SetOption, for DateStampOption.
      /// </summary>
      public int DateStampOption {
        get {
          try {
            return ((int)(this [this.tableHarvestOptions.DateStampOptionColumn]));
          } catch (global::System.InvalidCastException e) {
            throw new StrongTypingException ("Cannot get value because it is DBNull.", e);
          }
        }
        set {
          this [this.tableHarvestOptions.DateStampOptionColumn] = value;
        }
      }

      /// <summary>
      /// Same typed read and DBNull rule as SetOption, for MetadataFormatOption.
      /// </summary>
      public int MetadataFormatOption {
        get {
          try {
            return ((int)(this [this.tableHarvestOptions.MetadataFormatOptionColumn]));
          } catch (global::System.InvalidCastException e) {
            throw new StrongTypingException ("Cannot get value because it is DBNull.", e);
          }
        }
        set {
          this [this.tableHarvestOptions.MetadataFormatOptionColumn] = value;
        }
      }

      /// <summary>
      /// Unlike the integer options, a DBNull cell gives null here instead of an exception. A new
      /// row, which has no default, reads as null until a value is set.
      /// </summary>
      public string LastDateStamp {
        get {
          if (this.IsLastDateStampNull ()) {
            return null;
          }
          else {
            return ((string)(this [this.tableHarvestOptions.LastDateStampColumn]));
          }
        }
        set {
          this [this.tableHarvestOptions.LastDateStampColumn] = value;
        }
      }

      /// <summary>
      /// Each Is...Null and Set...Null pair checks or writes DBNull for one column. Set...Null is
      /// how a missing value is stored, since the int properties cannot take null.
      /// </summary>
      public bool IsSetOptionNull () {
        return this.IsNull (this.tableHarvestOptions.SetOptionColumn);
      }

      public void SetSetOptionNull () {
        this [this.tableHarvestOptions.SetOptionColumn] = global::System.Convert.DBNull;
      }

      public bool IsDateStampOptionNull () {
        return this.IsNull (this.tableHarvestOptions.DateStampOptionColumn);
      }

      public void SetDateStampOptionNull () {
        this [this.tableHarvestOptions.DateStampOptionColumn] = global::System.Convert.DBNull;
      }

      public bool IsMetadataFormatOptionNull () {
        return this.IsNull (this.tableHarvestOptions.MetadataFormatOptionColumn);
      }

      public void SetMetadataFormatOptionNull () {
        this [this.tableHarvestOptions.MetadataFormatOptionColumn] = global::System.Convert.DBNull;
      }

      public bool IsLastDateStampNull () {
        return this.IsNull (this.tableHarvestOptions.LastDateStampColumn);
      }

      public void SetLastDateStampNull () {
        this [this.tableHarvestOptions.LastDateStampColumn] = global::System.Convert.DBNull;
      }
    }

    /// <summary>
    /// Signature for the four typed HarvestOptions row events.
    /// </summary>
    public delegate void HarvestOptionsRowChangeEventHandler (object sender, HarvestOptionsRowChangeEvent e);

    /// <summary>
    /// Event data holding the typed row and the DataRowAction from the underlying DataTable event.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough ()]
    public class HarvestOptionsRowChangeEvent : EventArgs {

      /// <summary>
      /// Set in the constructor and only read afterwards.
      /// </summary>
      private HarvestOptionsRow eventRow;

      private DataRowAction eventAction;

      public HarvestOptionsRowChangeEvent (HarvestOptionsRow row, DataRowAction action) {
        this.eventRow = row;
        this.eventAction = action;
      }

      public HarvestOptionsRow Row {
        get {
          return this.eventRow;
        }
      }

      public DataRowAction Action {
        get {
          return this.eventAction;
        }
      }
    }

    /// <summary>
    ///Represents the strongly named DataTable class.
    ///</summary>
    [global::System.Diagnostics.DebuggerStepThrough ()]
    public class SetDataTable : DataTable, global::System.Collections.IEnumerable {

      /// <summary>
      /// Cached column references for setSpec and setName. InitClass or InitVars sets them.
      /// </summary>
      private DataColumn columnsetSpec;

      private DataColumn columnsetName;

      /// <summary>
      /// Builds an empty Set table with two string columns, neither of which has a default.
      /// </summary>
      internal SetDataTable () : 
              base ("Set") {
        this.InitClass ();
      }

      /// <summary>
      /// Copies table settings the same way as the HarvestOptionsDataTable copy constructor.
      /// Columns arrive later through Merge.
      /// </summary>
      internal SetDataTable (DataTable table) : 
              base (table.TableName) {
        if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
          this.CaseSensitive = table.CaseSensitive;
        }
        if ((table.Locale.ToString () != table.DataSet.Locale.ToString ())) {
          this.Locale = table.Locale;
        }
        if ((table.Namespace != table.DataSet.Namespace)) {
          this.Namespace = table.Namespace;
        }
        this.Prefix = table.Prefix;
        this.MinimumCapacity = table.MinimumCapacity;
        this.DisplayExpression = table.DisplayExpression;
      }

      /// <summary>
      /// Row count, including rows marked Deleted but not yet accepted.
      /// </summary>
      [global::System.ComponentModel.Browsable (false)]
      public int Count {
        get {
          return this.Rows.Count;
        }
      }

      internal DataColumn setSpecColumn {
        get {
          return this.columnsetSpec;
        }
      }

      internal DataColumn setNameColumn {
        get {
          return this.columnsetName;
        }
      }

      /// <summary>
      /// Typed positional access. It throws for an index outside 0 to Count-1.
      /// </summary>
      public SetRow this [int index] {
        get {
          return ((SetRow)(this.Rows [index]));
        }
      }

      /// <summary>
      /// Typed row events, each raised after the matching base DataTable event and only when it has
      /// subscribers.
      /// </summary>
      public event SetRowChangeEventHandler SetRowChanged;

      public event SetRowChangeEventHandler SetRowChanging;

      public event SetRowChangeEventHandler SetRowDeleted;

      public event SetRowChangeEventHandler SetRowDeleting;

      /// <summary>
      /// The row must come from NewSetRow on this table and must not already be attached.
      /// </summary>
      public void AddSetRow (SetRow row) {
        this.Rows.Add (row);
      }

      /// <summary>
      /// Values are placed by position: setSpec first, then setName, as InitClass orders the
      /// columns.
      /// </summary>
      public SetRow AddSetRow (string setSpec, string setName) {
        SetRow rowSetRow = ((SetRow)(this.NewRow ()));
        rowSetRow.ItemArray = new object [] {
                        setSpec,
                        setName};
        this.Rows.Add (rowSetRow);
        return rowSetRow;
      }

      public global::System.Collections.IEnumerator GetEnumerator () {
        return this.Rows.GetEnumerator ();
      }

      public override DataTable Clone () {
        SetDataTable cln = ((SetDataTable)(base.Clone ()));
        cln.InitVars ();
        return cln;
      }

      protected override DataTable CreateInstance () {
        return new SetDataTable ();
      }

      /// <summary>
      /// Rebinds both column fields by name. A name that is not found leaves its field null.
      /// </summary>
      internal void InitVars () {
        this.columnsetSpec = base.Columns ["setSpec"];
        this.columnsetName = base.Columns ["setName"];
      }

      private void InitClass () {
        this.columnsetSpec = new DataColumn ("setSpec", typeof (string), null, System.Data.MappingType.Element);
        base.Columns.Add (this.columnsetSpec);
        this.columnsetName = new DataColumn ("setName", typeof (string), null, System.Data.MappingType.Element);
        base.Columns.Add (this.columnsetName);
      }

      public SetRow NewSetRow () {
        return ((SetRow)(this.NewRow ()));
      }

      /// <summary>
      /// Makes NewRow and loading produce SetRow objects, so the casts in this table hold.
      /// </summary>
      protected override DataRow NewRowFromBuilder (DataRowBuilder builder) {
        return new SetRow (builder);
      }

      protected override global::System.Type GetRowType () {
        return typeof (SetRow);
      }

      /// <summary>
      /// Base event first, then the typed event with the same row and action.
      /// </summary>
      protected override void OnRowChanged (DataRowChangeEventArgs e) {
        base.OnRowChanged (e);
        if ((this.SetRowChanged != null)) {
          this.SetRowChanged (this, new SetRowChangeEvent (((SetRow)(e.Row)), e.Action));
        }
      }

      protected override void OnRowChanging (DataRowChangeEventArgs e) {
        base.OnRowChanging (e);
        if ((this.SetRowChanging != null)) {
          this.SetRowChanging (this, new SetRowChangeEvent (((SetRow)(e.Row)), e.Action));
        }
      }

      protected override void OnRowDeleted (DataRowChangeEventArgs e) {
        base.OnRowDeleted (e);
        if ((this.SetRowDeleted != null)) {
          this.SetRowDeleted (this, new SetRowChangeEvent (((SetRow)(e.Row)), e.Action));
        }
      }

      protected override void OnRowDeleting (DataRowChangeEventArgs e) {
        base.OnRowDeleting (e);
        if ((this.SetRowDeleting != null)) {
          this.SetRowDeleting (this, new SetRowChangeEvent (((SetRow)(e.Row)), e.Action));
        }
      }

      /// <summary>
      /// Removes the row outright, rather than only marking it Deleted.
      /// </summary>
      public void RemoveSetRow (SetRow row) {
          this.Rows.Remove (row);
        }
    }

    /// <summary>
    ///Represents strongly named DataRow class.
    ///</summary>
    [global::System.Diagnostics.DebuggerStepThrough ()]
    public class SetRow : DataRow {

      /// <summary>
      /// The owning table, cast once when the row is built.
      /// </summary>
      private SetDataTable tableSet;

      internal SetRow (DataRowBuilder rb) : 
              base (rb) {
        this.tableSet = ((SetDataTable)(this.Table));
      }

      /// <summary>
      /// Both Set columns lack defaults, so a new row reads as DBNull and this getter throws a
      /// StrongTypingException until setSpec is assigned. Call IssetSpecNull first to avoid that.
      /// </summary>
      public string setSpec {
        get {
          try {
            return ((string)(this [this.tableSet.setSpecColumn]));
          } catch (global::System.InvalidCastException e) {
            throw new StrongTypingException ("Cannot get value because it is DBNull.", e);
          }
        }
        set {
          this [this.tableSet.setSpecColumn] = value;
        }
      }

      /// <summary>
      /// Same DBNull rule as setSpec: check IssetNameNull before reading a row that may lack a
      /// name.
      /// </summary>
      public string setName {
        get {
          try {
            return ((string)(this [this.tableSet.setNameColumn]));
          } catch (global::System.InvalidCastException e) {
            throw new StrongTypingException ("Cannot get value because it is DBNull.", e);
          }
        }
        set {
          this [this.tableSet.setNameColumn] = value;
        }
      }

      /// <summary>
      /// Null check and null write for setSpec; the pair for setName below works the same way.
      /// </summary>
      public bool IssetSpecNull () {
        return this.IsNull (this.tableSet.setSpecColumn);
      }

      public void SetsetSpecNull () {
        this [this.tableSet.setSpecColumn] = global::System.Convert.DBNull;
      }

      public bool IssetNameNull () {
        return this.IsNull (this.tableSet.setNameColumn);
      }

      public void SetsetNameNull () {
        this [this.tableSet.setNameColumn] = global::System.Convert.DBNull;
      }
    }

    /// <summary>
    /// Signature for the four typed Set row events.
    /// </summary>
    public delegate void SetRowChangeEventHandler (object sender, SetRowChangeEvent e);

    /// <summary>
    /// Event data holding the typed SetRow and the action taken on it.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough ()]
    public class SetRowChangeEvent : EventArgs {

      private SetRow eventRow;

      private DataRowAction eventAction;

      public SetRowChangeEvent (SetRow row, DataRowAction action) {
        this.eventRow = row;
        this.eventAction = action;
      }

      public SetRow Row {
        get {
          return this.eventRow;
        }
      }

      public DataRowAction Action {
        get {
          return this.eventAction;
        }
      }
    }

    /// <summary>
    ///Represents the strongly named DataTable class.
    ///</summary>
    [global::System.Diagnostics.DebuggerStepThrough ()]
    public class metadataFormatDataTable : DataTable, global::System.Collections.IEnumerable {

      /// <summary>
      /// Cached column references for the three metadataFormat columns.
      /// </summary>
      private DataColumn columnmetadataPrefix;

      private DataColumn columnschema;

      private DataColumn columnmetadataNamespace;

      /// <summary>
      /// Builds an empty metadataFormat table. Only metadataPrefix gets a default.
      /// </summary>
      internal metadataFormatDataTable () : 
              base ("metadataFormat") {
        this.InitClass ();
      }

      /// <summary>
      /// Copies table settings the same way as the other typed tables. Columns are added afterwards
      /// by Merge.
      /// </summary>
      internal metadataFormatDataTable (DataTable table) : 
              base (table.TableName) {
        if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
          this.CaseSensitive = table.CaseSensitive;
        }
        if ((table.Locale.ToString () != table.DataSet.Locale.ToString ())) {
          this.Locale = table.Locale;
        }
        if ((table.Namespace != table.DataSet.Namespace)) {
          this.Namespace = table.Namespace;
        }
        this.Prefix = table.Prefix;
        this.MinimumCapacity = table.MinimumCapacity;
        this.DisplayExpression = table.DisplayExpression;
      }

      /// <summary>
      /// Row count, including rows marked Deleted but not yet accepted.
      /// </summary>
      [global::System.ComponentModel.Browsable (false)]
      public int Count {
        get {
          return this.Rows.Count;
        }
      }

      internal DataColumn metadataPrefixColumn {
        get {
          return this.columnmetadataPrefix;
        }
      }

      internal DataColumn schemaColumn {
        get {
          return this.columnschema;
        }
      }

      internal DataColumn metadataNamespaceColumn {
        get {
          return this.columnmetadataNamespace;
        }
      }

      /// <summary>
      /// Typed positional access. It throws for an index outside 0 to Count-1.
      /// </summary>
      public metadataFormatRow this [int index] {
        get {
          return ((metadataFormatRow)(this.Rows [index]));
        }
      }

      /// <summary>
      /// Typed row events, raised after the base DataTable events when they have subscribers.
      /// </summary>
      public event metadataFormatRowChangeEventHandler metadataFormatRowChanged;

      public event metadataFormatRowChangeEventHandler metadataFormatRowChanging;

      public event metadataFormatRowChangeEventHandler metadataFormatRowDeleted;

      public event metadataFormatRowChangeEventHandler metadataFormatRowDeleting;

      /// <summary>
      /// The row must come from NewmetadataFormatRow on this table and must not already be
      /// attached.
      /// </summary>
      public void AddmetadataFormatRow (metadataFormatRow row) {
        this.Rows.Add (row);
      }

      /// <summary>
      /// Values are placed by position: metadataPrefix, schema, metadataNamespace.
      /// </summary>
      public metadataFormatRow AddmetadataFormatRow (string metadataPrefix, string schema, string metadataNamespace) {
        metadataFormatRow rowmetadataFormatRow = ((metadataFormatRow)(this.NewRow ()));
        rowmetadataFormatRow.ItemArray = new object [] {
                        metadataPrefix,
                        schema,
                        metadataNamespace};
        this.Rows.Add (rowmetadataFormatRow);
        return rowmetadataFormatRow;
      }

      public global::System.Collections.IEnumerator GetEnumerator () {
        return this.Rows.GetEnumerator ();
      }

      public override DataTable Clone () {
        metadataFormatDataTable cln = ((metadataFormatDataTable)(base.Clone ()));
        cln.InitVars ();
        return cln;
      }

      protected override DataTable CreateInstance () {
        return new metadataFormatDataTable ();
      }

      /// <summary>
      /// Rebinds the three column fields by name after an outside schema change.
      /// </summary>
      internal void InitVars () {
        this.columnmetadataPrefix = base.Columns ["metadataPrefix"];
        this.columnschema = base.Columns ["schema"];
        this.columnmetadataNamespace = base.Columns ["metadataNamespace"];
      }

      /// <summary>
      /// Creates the columns in the order that AddmetadataFormatRow relies on.
      /// </summary>
      private void InitClass () {
        this.columnmetadataPrefix = new DataColumn ("metadataPrefix", typeof (string), null, System.Data.MappingType.Element);
        base.Columns.Add (this.columnmetadataPrefix);
        this.columnschema = new DataColumn ("schema", typeof (string), null, System.Data.MappingType.Element);
        base.Columns.Add (this.columnschema);
        this.columnmetadataNamespace = new DataColumn ("metadataNamespace", typeof (string), null, System.Data.MappingType.Element);
          base.Columns.Add (this.columnmetadataNamespace);
          // A new row starts with metadataPrefix "oai_dc". Its schema and metadataNamespace cells
          // start as DBNull.
          this.columnmetadataPrefix.DefaultValue = "oai_dc";
      }

      public metadataFormatRow NewmetadataFormatRow () {
        return ((metadataFormatRow)(this.NewRow ()));
      }

      /// <summary>
      /// Makes NewRow and loading produce metadataFormatRow objects.
      /// </summary>
      protected override DataRow NewRowFromBuilder (DataRowBuilder builder) {
        return new metadataFormatRow (builder);
      }

      protected override global::System.Type GetRowType () {
        return typeof (metadataFormatRow);
      }

      /// <summary>
      /// Base event first, then the typed event with the same row and action.
      /// </summary>
      protected override void OnRowChanged (DataRowChangeEventArgs e) {
        base.OnRowChanged (e);
        if ((this.metadataFormatRowChanged != null)) {
          this.metadataFormatRowChanged (this, new metadataFormatRowChangeEvent (((metadataFormatRow)(e.Row)), e.Action));
        }
      }

      protected override void OnRowChanging (DataRowChangeEventArgs e) {
        base.OnRowChanging (e);
        if ((this.metadataFormatRowChanging != null)) {
          this.metadataFormatRowChanging (this, new metadataFormatRowChangeEvent (((metadataFormatRow)(e.Row)), e.Action));
        }
      }

      protected override void OnRowDeleted (DataRowChangeEventArgs e) {
        base.OnRowDeleted (e);
        if ((this.metadataFormatRowDeleted != null)) {
          this.metadataFormatRowDeleted (this, new metadataFormatRowChangeEvent (((metadataFormatRow)(e.Row)), e.Action));
        }
      }

      protected override void OnRowDeleting (DataRowChangeEventArgs e) {
        base.OnRowDeleting (e);
        if ((this.metadataFormatRowDeleting != null)) {
          this.metadataFormatRowDeleting (this, new metadataFormatRowChangeEvent (((metadataFormatRow)(e.Row)), e.Action));
        }
      }

      /// <summary>
      /// Removes the row outright, rather than only marking it Deleted.
      /// </summary>
      public void RemovemetadataFormatRow (metadataFormatRow row) {
          this.Rows.Remove (row);
        }
    }

    /// <summary>
    ///Represents strongly named DataRow class.
    ///</summary>
    [global::System.Diagnostics.DebuggerStepThrough ()]
    public class metadataFormatRow : DataRow {

      /// <summary>
      /// The owning table, cast once when the row is built.
      /// </summary>
      private metadataFormatDataTable tablemetadataFormat;

      internal metadataFormatRow (DataRowBuilder rb) : 
              base (rb) {
        this.tablemetadataFormat = ((metadataFormatDataTable)(this.Table));
      }

      /// <summary>
      /// Throws a StrongTypingException only when the cell is DBNull, which can happen after
      /// SetmetadataPrefixNull or from loaded data, since new rows start with "oai_dc".
      /// </summary>
      public string metadataPrefix {
        get {
          try {
            return ((string)(this [this.tablemetadataFormat.metadataPrefixColumn]));
          } catch (global::System.InvalidCastException e) {
            throw new StrongTypingException ("Cannot get value because it is DBNull.", e);
          }
        }
        set {
          this [this.tablemetadataFormat.metadataPrefixColumn] = value;
        }
      }

      /// <summary>
      /// A new row has no schema value, so this throws until one is set. Check IsschemaNull first.
      /// </summary>
      public string schema {
        get {
          try {
            return ((string)(this [this.tablemetadataFormat.schemaColumn]));
          } catch (global::System.InvalidCastException e) {
            throw new StrongTypingException ("Cannot get value because it is DBNull.", e);
          }
        }
        set {
          this [this.tablemetadataFormat.schemaColumn] = value;
        }
      }

      /// <summary>
      /// Same as schema: a new row throws here until metadataNamespace is assigned.
      /// </summary>
      public string metadataNamespace {
        get {
          try {
            return ((string)(this [this.tablemetadataFormat.metadataNamespaceColumn]));
          } catch (global::System.InvalidCastException e) {
            throw new StrongTypingException ("Cannot get value because it is DBNull.", e);
          }
        }
        set {
          this [this.tablemetadataFormat.metadataNamespaceColumn] = value;
        }
      }

      /// <summary>
      /// Null checks and null writes for the three metadataFormat columns, one pair per column.
      /// </summary>
      public bool IsmetadataPrefixNull () {
        return this.IsNull (this.tablemetadataFormat.metadataPrefixColumn);
      }

      public void SetmetadataPrefixNull () {
        this [this.tablemetadataFormat.metadataPrefixColumn] = global::System.Convert.DBNull;
      }

      public bool IsschemaNull () {
        return this.IsNull (this.tablemetadataFormat.schemaColumn);
      }

      public void SetschemaNull () {
        this [this.tablemetadataFormat.schemaColumn] = global::System.Convert.DBNull;
      }

      public bool IsmetadataNamespaceNull () {
        return this.IsNull (this.tablemetadataFormat.metadataNamespaceColumn);
      }

      public void SetmetadataNamespaceNull () {
        this [this.tablemetadataFormat.metadataNamespaceColumn] = global::System.Convert.DBNull;
      }
    }

    /// <summary>
    /// Signature for the four typed metadataFormat row events.
    /// </summary>
    public delegate void metadataFormatRowChangeEventHandler (object sender, metadataFormatRowChangeEvent e);

    /// <summary>
    /// Event data holding the typed metadataFormatRow and the action taken on it.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough ()]
    public class metadataFormatRowChangeEvent : EventArgs {

      private metadataFormatRow eventRow;

      private DataRowAction eventAction;

      public metadataFormatRowChangeEvent (metadataFormatRow row, DataRowAction action) {
        this.eventRow = row;
        this.eventAction = action;
      }

      public metadataFormatRow Row {
        get {
          return this.eventRow;
        }
      }

      public DataRowAction Action {
        get {
          return this.eventAction;
        }
      }
    }

    /// <summary>
    ///Represents the strongly named DataTable class.
    ///</summary>
    [global::System.Diagnostics.DebuggerStepThrough ()]
    public class DateStampDataTable : DataTable, global::System.Collections.IEnumerable {

      /// <summary>
      /// Cached column references for the from and until columns.
      /// </summary>
      private DataColumn columnfrom;

      private DataColumn columnuntil;

      /// <summary>
      /// Builds an empty DateStamp table with two string columns that have no defaults.
      /// </summary>
      internal DateStampDataTable () : 
              base ("DateStamp") {
        this.InitClass ();
      }

      /// <summary>
      /// Copies table settings the same way as the other typed tables. Columns come later through
      /// Merge.
      /// </summary>
      internal DateStampDataTable (DataTable table) : 
              base (table.TableName) {
        if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
          this.CaseSensitive = table.CaseSensitive;
        }
        if ((table.Locale.ToString () != table.DataSet.Locale.ToString ())) {
          this.Locale = table.Locale;
        }
        if ((table.Namespace != table.DataSet.Namespace)) {
          this.Namespace = table.Namespace;
        }
        this.Prefix = table.Prefix;
        this.MinimumCapacity = table.MinimumCapacity;
        this.DisplayExpression = table.DisplayExpression;
      }

      /// <summary>
      /// Row count, including rows marked Deleted but not yet accepted.
      /// </summary>
      [global::System.ComponentModel.Browsable (false)]
      public int Count {
        get {
          return this.Rows.Count;
        }
      }

      internal DataColumn fromColumn {
        get {
          return this.columnfrom;
        }
      }

      internal DataColumn untilColumn {
        get {
          return this.columnuntil;
        }
      }

      /// <summary>
      /// Typed positional access. It throws for an index outside 0 to Count-1.
      /// </summary>
      public DateStampRow this [int index] {
        get {
          return ((DateStampRow)(this.Rows [index]));
        }
      }

      /// <summary>
      /// Typed row events, raised after the base DataTable events when they have subscribers.
      /// </summary>
      public event DateStampRowChangeEventHandler DateStampRowChanged;

      public event DateStampRowChangeEventHandler DateStampRowChanging;

      public event DateStampRowChangeEventHandler DateStampRowDeleted;

      public event DateStampRowChangeEventHandler DateStampRowDeleting;

      /// <summary>
      /// The row must come from NewDateStampRow on this table and must not already be attached.
      /// </summary>
      public void AddDateStampRow (DateStampRow row) {
        this.Rows.Add (row);
      }

      /// <summary>
      /// Values are placed by position: from first, then until.
      /// </summary>
      public DateStampRow AddDateStampRow (string from, string until) {
        DateStampRow rowDateStampRow = ((DateStampRow)(this.NewRow ()));
        rowDateStampRow.ItemArray = new object [] {
                        from,
                        until};
        this.Rows.Add (rowDateStampRow);
        return rowDateStampRow;
      }

      public global::System.Collections.IEnumerator GetEnumerator () {
        return this.Rows.GetEnumerator ();
      }

      public override DataTable Clone () {
        DateStampDataTable cln = ((DateStampDataTable)(base.Clone ()));
        cln.InitVars ();
        return cln;
      }

      protected override DataTable CreateInstance () {
        return new DateStampDataTable ();
      }

      /// <summary>
      /// Rebinds both column fields by name after an outside schema change.
      /// </summary>
      internal void InitVars () {
        this.columnfrom = base.Columns ["from"];
        this.columnuntil = base.Columns ["until"];
      }

      private void InitClass () {
        this.columnfrom = new DataColumn ("from", typeof (string), null, System.Data.MappingType.Element);
        base.Columns.Add (this.columnfrom);
        this.columnuntil = new DataColumn ("until", typeof (string), null, System.Data.MappingType.Element);
        base.Columns.Add (this.columnuntil);
      }

      public DateStampRow NewDateStampRow () {
        return ((DateStampRow)(this.NewRow ()));
      }

      /// <summary>
      /// Makes NewRow and loading produce DateStampRow objects.
      /// </summary>
      protected override DataRow NewRowFromBuilder (DataRowBuilder builder) {
        return new DateStampRow (builder);
      }

      protected override global::System.Type GetRowType () {
        return typeof (DateStampRow);
      }

      /// <summary>
      /// Base event first, then the typed event with the same row and action.
      /// </summary>
      protected override void OnRowChanged (DataRowChangeEventArgs e) {
        base.OnRowChanged (e);
        if ((this.DateStampRowChanged != null)) {
          this.DateStampRowChanged (this, new DateStampRowChangeEvent (((DateStampRow)(e.Row)), e.Action));
        }
      }

      protected override void OnRowChanging (DataRowChangeEventArgs e) {
        base.OnRowChanging (e);
        if ((this.DateStampRowChanging != null)) {
          this.DateStampRowChanging (this, new DateStampRowChangeEvent (((DateStampRow)(e.Row)), e.Action));
        }
      }

      protected override void OnRowDeleted (DataRowChangeEventArgs e) {
        base.OnRowDeleted (e);
        if ((this.DateStampRowDeleted != null)) {
          this.DateStampRowDeleted (this, new DateStampRowChangeEvent (((DateStampRow)(e.Row)), e.Action));
        }
      }

      protected override void OnRowDeleting (DataRowChangeEventArgs e) {
        base.OnRowDeleting (e);
        if ((this.DateStampRowDeleting != null)) {
          this.DateStampRowDeleting (this, new DateStampRowChangeEvent (((DateStampRow)(e.Row)), e.Action));
        }
      }

      /// <summary>
      /// Removes the row outright, rather than only marking it Deleted.
      /// </summary>
      public void RemoveDateStampRow (DateStampRow row) {
          this.Rows.Remove (row);
        }
    }

    /// <summary>
    ///Represents strongly named DataRow class.
    ///</summary>
    [global::System.Diagnostics.DebuggerStepThrough ()]
    public class DateStampRow : DataRow {

      /// <summary>
      /// The owning table, cast once when the row is built.
      /// </summary>
      private DateStampDataTable tableDateStamp;

      internal DateStampRow (DataRowBuilder rb) : 
              base (rb) {
        this.tableDateStamp = ((DateStampDataTable)(this.Table));
      }

      /// <summary>
      /// A DBNull cell reads as null rather than throwing, so a new row, or one with only until
      /// set, gives null here.
      /// </summary>
      public string from {
        get {
          if (this.IsfromNull ()) {
            return null;
          }
          else {
            return ((string)(this [this.tableDateStamp.fromColumn]));
          }
        }
        set {
          this [this.tableDateStamp.fromColumn] = value;
        }
      }

      /// <summary>
      /// Like from, a DBNull cell returns null instead of raising StrongTypingException.
      /// </summary>
      public string until {
        get {
          if (this.IsuntilNull ()) {
            return null;
          }
          else {
            return ((string)(this [this.tableDateStamp.untilColumn]));
          }
        }
        set {
          this [this.tableDateStamp.untilColumn] = value;
        }
      }

      /// <summary>
      /// Null check and null write for from; the pair for until below works the same way.
      /// </summary>
      public bool IsfromNull () {
        return this.IsNull (this.tableDateStamp.fromColumn);
      }

      public void SetfromNull () {
        this [this.tableDateStamp.fromColumn] = global::System.Convert.DBNull;
      }

      public bool IsuntilNull () {
        return this.IsNull (this.tableDateStamp.untilColumn);
      }

      public void SetuntilNull () {
        this [this.tableDateStamp.untilColumn] = global::System.Convert.DBNull;
      }
    }

    /// <summary>
    /// Signature for the four typed DateStamp row events.
    /// </summary>
    public delegate void DateStampRowChangeEventHandler (object sender, DateStampRowChangeEvent e);

    /// <summary>
    /// Event data holding the typed DateStampRow and the action taken on it.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough ()]
    public class DateStampRowChangeEvent : EventArgs {

      private DateStampRow eventRow;

      private DataRowAction eventAction;

      public DateStampRowChangeEvent (DateStampRow row, DataRowAction action) {
        this.eventRow = row;
        this.eventAction = action;
      }

      public DateStampRow Row {
        get {
          return this.eventRow;
        }
      }

      public DataRowAction Action {
        get {
          return this.eventAction;
        }
      }
    }
  }
}
