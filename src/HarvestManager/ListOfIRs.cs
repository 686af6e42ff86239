/*
 * Holds the list of repositories as a DataSet with one table, Record, keyed by Name. ListOfIRs
 * builds the table in its constructor. RecordDataTable defines the seven columns and the key, and
 * hands out RecordRow objects through NewRecordRow, which reaches the RecordRow constructor
 * through NewRowFromBuilder. Each RecordRow caches its table and reads and writes its fields
 * through the table's column properties, turning DBNull into null for the string fields. A row
 * must come from NewRecordRow and then go through AddRecordRow before FindByName or the indexer
 * can see it.
 */
namespace HarvestManager {
  using System;
  using System.Data;

  /// <summary>
  ///Represents a strongly typed in-memory cache of data: the repositories of a base folder, one
  ///Record row each.
  ///</summary>
  [global::System.Serializable ()]
  [global::System.ComponentModel.DesignerCategoryAttribute ("code")]
  [global::System.ComponentModel.ToolboxItem (true)]
  [global::System.Diagnostics.DebuggerStepThrough ()]
  public class ListOfIRs : DataSet {

    /// <summary>
    /// Set once by InitClass and also added to Tables, so the Record property and Tables["Record"]
    /// are the same table.
    /// </summary>
    private RecordDataTable tableRecord;

    public ListOfIRs () {
      this.InitClass ();
    }

    [global::System.ComponentModel.Browsable (false)]
    [global::System.ComponentModel.DesignerSerializationVisibility (global::System.ComponentModel.DesignerSerializationVisibility.Content)]
    public RecordDataTable Record {
      get {
        return this.tableRecord;
      }
    }

    /// <summary>
    /// Constraints stay on, so the primary key on Name rejects a second row of the same name.
    /// </summary>
    private void InitClass () {
      this.DataSetName = "ListOfIRs";
      this.Prefix = "";
      this.Namespace = "";
      // With CaseSensitive false and an en-US locale, string comparisons in this set ignore case,
      // and so does the Name key: a row named "Alpha" and another named "alpha" collide.
      this.Locale = new System.Globalization.CultureInfo ("en-US");
      this.CaseSensitive = false;
      this.EnforceConstraints = true;
      this.tableRecord = new RecordDataTable ();
      this.Tables.Add (this.tableRecord);
    }

    /// <summary>
    ///Represents the strongly named DataTable class.
    ///</summary>
    [global::System.Diagnostics.DebuggerStepThrough ()]
    public class RecordDataTable : DataTable, global::System.Collections.IEnumerable {
      private DataColumn columnName;
      private DataColumn columnURL;
      private DataColumn columnDirectory;
      private DataColumn columnIsReady;
      private DataColumn columnLastHarvest;
      private DataColumn columnearliestDatestamp;
      private DataColumn columngranularity;

      /// <summary>
      /// Internal, so only ListOfIRs creates this table. Its name "Record" is the element name each
      /// row takes in the dataset's XML.
      /// </summary>
      internal RecordDataTable () : 
              base ("Record") {
        this.InitClass ();
      }

      [global::System.ComponentModel.Browsable (false)]
      public int Count {
        get {
          return this.Rows.Count;
        }
      }

      internal DataColumn NameColumn {
        get {
          return this.columnName;
        }
      }

      internal DataColumn URLColumn {
        get {
          return this.columnURL;
        }
      }

      internal DataColumn DirectoryColumn {
        get {
          return this.columnDirectory;
        }
      }

      internal DataColumn IsReadyColumn {
        get {
          return this.columnIsReady;
        }
      }

      internal DataColumn LastHarvestColumn {
        get {
          return this.columnLastHarvest;
        }
      }

      internal DataColumn earliestDatestampColumn {
        get {
          return this.columnearliestDatestamp;
        }
      }

      internal DataColumn granularityColumn {
        get {
          return this.columngranularity;
        }
      }

      /// <summary>
      /// The cast holds because GetRowType and NewRowFromBuilder make every row of this table a
      /// RecordRow. An index outside 0..Count-1 throws.
      /// </summary>
      public RecordRow this [int index] {
        get {
          return ((RecordRow)(this.Rows [index]));
        }
      }

      /// <summary>
      /// The constraints are checked at once, so a null Name, or a Name already present in any
      /// case, throws and the row is not added.
      /// </summary>
      public void AddRecordRow (RecordRow row) {
        this.Rows.Add (row);
      }

      /// <summary>
      /// Rows.Find searches the primary key set by Constraint1, so it compares without regard to
      /// case and returns null when no row matches, for example FindByName("x") on an empty table.
      /// </summary>
      public RecordRow FindByName (string Name) {
        return ((RecordRow)(this.Rows.Find (new object [] {
                        Name})));
      }

      public global::System.Collections.IEnumerator GetEnumerator () {
        return this.Rows.GetEnumerator ();
      }

      private void InitClass () {
        this.columnName = new DataColumn ("Name", typeof (string), null, System.Data.MappingType.Element);
        base.Columns.Add (this.columnName);
        this.columnURL = new DataColumn ("URL", typeof (string), null, System.Data.MappingType.Element);
        base.Columns.Add (this.columnURL);
        this.columnDirectory = new DataColumn ("Directory", typeof (string), null, System.Data.MappingType.Element);
        base.Columns.Add (this.columnDirectory);
        this.columnIsReady = new DataColumn ("IsReady", typeof (bool), null, System.Data.MappingType.Element);
        base.Columns.Add (this.columnIsReady);
        this.columnLastHarvest = new DataColumn ("LastHarvest", typeof (string), null, System.Data.MappingType.Element);
        base.Columns.Add (this.columnLastHarvest);
        this.columnearliestDatestamp = new DataColumn ("earliestDatestamp", typeof (string), null, System.Data.MappingType.Element);
        base.Columns.Add (this.columnearliestDatestamp);
        this.columngranularity = new DataColumn ("granularity", typeof (string), null, System.Data.MappingType.Element);
        base.Columns.Add (this.columngranularity);
        // The last argument makes Constraint1 the primary key, which Rows.Find in FindByName
        // requires. Unique below keeps the same rule on the column.
        this.Constraints.Add (new UniqueConstraint ("Constraint1", new DataColumn [] {
                        this.columnName}, true));
        this.columnName.AllowDBNull = false;
        this.columnName.Unique = true;
        // New rows start with IsReady false, so the IsReady getter, which casts without a null
        // check, finds a bool on a fresh row.
        this.columnIsReady.DefaultValue = false;
      }

      /// <summary>
      /// The row stays detached until it is passed to AddRecordRow, and only then do the key and
      /// null checks run.
      /// </summary>
      public RecordRow NewRecordRow () {
        return ((RecordRow)(this.NewRow ()));
      }

      protected override DataRow NewRowFromBuilder (DataRowBuilder builder) {
        return new RecordRow (builder);
      }

      protected override global::System.Type GetRowType () {
        return typeof (RecordRow);
      }
    }

    /// <summary>
    ///Represents strongly named DataRow class.
    ///</summary>
    [global::System.Diagnostics.DebuggerStepThrough ()]
    public class RecordRow : DataRow {

      private RecordDataTable tableRecord;

      internal RecordRow (DataRowBuilder rb) : 
              base (rb) {
        // Cached once so that each property can reach the table's column objects without casting
        // Table again.
        this.tableRecord = ((RecordDataTable)(this.Table));
      }

      /// <summary>
      /// Reads return null for DBNull. Once the row is in the table, writing a Name that another
      /// row already has throws at once.
      /// </summary>
      public string Name {
        get {
          if (this.IsNull (this.tableRecord.NameColumn)) {
            return null;
          }
          else {
            return ((string)(this [this.tableRecord.NameColumn]));
          }
        }
        set {
          this [this.tableRecord.NameColumn] = value;
        }
      }

      public string URL {
        get {
          if (this.IsNull (this.tableRecord.URLColumn)) {
            return null;
          }
          else {
            return ((string)(this [this.tableRecord.URLColumn]));
          }
        }
        set {
          this [this.tableRecord.URLColumn] = value;
        }
      }

      public string Directory {
        get {
          if (this.IsNull (this.tableRecord.DirectoryColumn)) {
            return null;
          }
          else {
            return ((string)(this [this.tableRecord.DirectoryColumn]));
          }
        }
        set {
          this [this.tableRecord.DirectoryColumn] = value;
        }
      }

      public bool IsReady {
        get {
          return ((bool)(this [this.tableRecord.IsReadyColumn]));
        }
        set {
          this [this.tableRecord.IsReadyColumn] = value;
        }
      }

      /// <summary>
      /// A repository that was never harvested reads the datestamp of its conception.
      /// </summary>
      public string LastHarvest {
        get {
          // Falls back only when LastHarvest itself is DBNull. If earliestDatestamp is also unset,
          // the result is null.
          if (this.IsNull (this.tableRecord.LastHarvestColumn)) {
            return this.earliestDatestamp;
          }
          else {
            return ((string)(this [this.tableRecord.LastHarvestColumn]));
          }
        }
        set {
          this [this.tableRecord.LastHarvestColumn] = value;
        }
      }

      public string earliestDatestamp {
        get {
          if (this.IsNull (this.tableRecord.earliestDatestampColumn)) {
            return null;
          }
          else {
            return ((string)(this [this.tableRecord.earliestDatestampColumn]));
          }
        }
        set {
          this [this.tableRecord.earliestDatestampColumn] = value;
        }
      }

      public string granularity {
        get {
          if (this.IsNull (this.tableRecord.granularityColumn)) {
            return null;
          }
          else {
            return ((string)(this [this.tableRecord.granularityColumn]));
          }
        }
        set {
          this [this.tableRecord.granularityColumn] = value;
        }
      }
    }
  }
}
