/*
 * Models one request as a DataSet with a single table, request, whose rows map to XML elements
 * named request. The element text goes to request_Text, and ten further columns are read and
 * written as attributes. Verbs creates the table, requestDataTable defines the columns and builds
 * requestRow objects through NewrequestRow and NewRowFromBuilder, and each requestRow reads and
 * writes its fields through the table's column properties. No key or constraint is defined, so any
 * number of rows, identical ones included, can be added, and every field may be left unset.
 */
namespace HarvestManager {
  using System;
  using System.Data;

  /// <summary>
  ///Represents a strongly typed in-memory cache of data: one request of the tray, in the form of
  ///OAI-PMH's request element.
  ///</summary>
  [global::System.Serializable ()]
  [global::System.ComponentModel.DesignerCategoryAttribute ("code")]
  [global::System.ComponentModel.ToolboxItem (true)]
  [global::System.Diagnostics.DebuggerStepThrough ()]
  public class Verbs : DataSet {

    /// <summary>
    /// Assigned once in InitClass and added to Tables, so the request property and
    /// Tables["request"] refer to the same table.
    /// </summary>
    private requestDataTable tablerequest;

    /// <summary>
    /// The table and its typed columns exist as soon as construction ends, so data read with
    /// ReadXml fills these columns.
    /// </summary>
    public Verbs () {
      this.InitClass ();
    }

    [global::System.ComponentModel.Browsable (false)]
    [global::System.ComponentModel.DesignerSerializationVisibility (global::System.ComponentModel.DesignerSerializationVisibility.Content)]
    public requestDataTable request {
      get {
        return this.tablerequest;
      }
    }

    private void InitClass () {
      this.DataSetName = "Verbs";
      this.Prefix = "";
      this.Namespace = "";
      this.Locale = new System.Globalization.CultureInfo ("en-US");
      this.CaseSensitive = false;
      // The table defines no key, so rows with equal values are all kept and none can be looked up
      // by value. With checking off, a constraint added later would not be enforced either.
      this.EnforceConstraints = false;
      this.tablerequest = new requestDataTable ();
      this.Tables.Add (this.tablerequest);
    }

    /// <summary>
    ///Represents the strongly named DataTable class.
    ///</summary>
    [global::System.Diagnostics.DebuggerStepThrough ()]
    public class requestDataTable : DataTable, global::System.Collections.IEnumerable {
      /// <summary>
      /// One field per column. The internal properties below expose these to requestRow, which
      /// indexes its values by column object rather than by name.
      /// </summary>
      private DataColumn columnrequest_Text;
      private DataColumn columnverb;
      private DataColumn columnmetadataPrefix;
      private DataColumn columnfrom;
      private DataColumn columnuntil;
      private DataColumn columnidentifier;
      private DataColumn columnSet;
      private DataColumn columnResumptionToken;
      private DataColumn columnsender;
      private DataColumn columnstatus;
      private DataColumn columndateStamp;

      /// <summary>
      /// Internal, so only Verbs creates this table. Its name "request" becomes the element name of
      /// each row in XML.
      /// </summary>
      internal requestDataTable () : 
              base ("request") {
        this.InitClass ();
      }

      [global::System.ComponentModel.Browsable (false)]
      public int Count {
        get {
          return this.Rows.Count;
        }
      }

      internal DataColumn request_TextColumn {
        get {
          return this.columnrequest_Text;
        }
      }

      internal DataColumn verbColumn {
        get {
          return this.columnverb;
        }
      }

      internal DataColumn metadataPrefixColumn {
        get {
          return this.columnmetadataPrefix;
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

      internal DataColumn identifierColumn {
        get {
          return this.columnidentifier;
        }
      }

      internal DataColumn SetColumn {
        get {
          return this.columnSet;
        }
      }

      internal DataColumn ResumptionTokenColumn {
        get {
          return this.columnResumptionToken;
        }
      }

      internal DataColumn senderColumn {
        get {
          return this.columnsender;
        }
      }

      internal DataColumn statusColumn {
        get {
          return this.columnstatus;
        }
      }

      internal DataColumn dateStampColumn {
        get {
          return this.columndateStamp;
        }
      }

      /// <summary>
      /// The cast holds because GetRowType and NewRowFromBuilder make every row of this table a
      /// requestRow. An index outside 0..Count-1 throws.
      /// </summary>
      public requestRow this [int index] {
        get {
          return ((requestRow)(this.Rows [index]));
        }
      }

      /// <summary>
      /// The row should come from NewrequestRow on this table. Rows.Add refuses a row that already
      /// belongs to a table.
      /// </summary>
      public void AddrequestRow (requestRow row) {
        this.Rows.Add (row);
      }

      /// <summary>
      /// Enumerates Rows in their collection order, so a foreach over the table yields requestRow
      /// objects typed as object.
      /// </summary>
      public global::System.Collections.IEnumerator GetEnumerator () {
        return this.Rows.GetEnumerator ();
      }

      /// <summary>
      /// The element's text is request_Text; every other column is one of its attributes.
      /// </summary>
      private void InitClass () {
        // SimpleContent lets a request element carry text while the other columns are attributes.
        // A table with a SimpleContent column cannot also have Element columns, so every later
        // column must stay an attribute.
        this.columnrequest_Text = new DataColumn ("request_Text", typeof (string), null, System.Data.MappingType.SimpleContent);
        base.Columns.Add (this.columnrequest_Text);
        // Each attribute keeps the column name as written, so the XML attribute names match these
        // strings exactly, case included.
        this.columnverb = new DataColumn ("verb", typeof (string), null, System.Data.MappingType.Attribute);
        base.Columns.Add (this.columnverb);
        this.columnmetadataPrefix = new DataColumn ("metadataPrefix", typeof (string), null, System.Data.MappingType.Attribute);
        base.Columns.Add (this.columnmetadataPrefix);
        this.columnfrom = new DataColumn ("from", typeof (string), null, System.Data.MappingType.Attribute);
        base.Columns.Add (this.columnfrom);
        this.columnuntil = new DataColumn ("until", typeof (string), null, System.Data.MappingType.Attribute);
        base.Columns.Add (this.columnuntil);
        this.columnidentifier = new DataColumn ("identifier", typeof (string), null, System.Data.MappingType.Attribute);
        base.Columns.Add (this.columnidentifier);
        this.columnSet = new DataColumn ("Set", typeof (string), null, System.Data.MappingType.Attribute);
        base.Columns.Add (this.columnSet);
        this.columnResumptionToken = new DataColumn ("ResumptionToken", typeof (string), null, System.Data.MappingType.Attribute);
        base.Columns.Add (this.columnResumptionToken);
        this.columnsender = new DataColumn ("sender", typeof (string), null, System.Data.MappingType.Attribute);
        base.Columns.Add (this.columnsender);
        this.columnstatus = new DataColumn ("status", typeof (string), null, System.Data.MappingType.Attribute);
        base.Columns.Add (this.columnstatus);
        // dateStamp is stored as text like every other column, so no date format is checked here.
        this.columndateStamp = new DataColumn ("dateStamp", typeof (string), null, System.Data.MappingType.Attribute);
        base.Columns.Add (this.columndateStamp);
      }

      /// <summary>
      /// The new row is detached and every field is DBNull until set. It joins the table only
      /// through AddrequestRow.
      /// </summary>
      public requestRow NewrequestRow () {
        return ((requestRow)(this.NewRow ()));
      }

      /// <summary>
      /// Called by NewRow, which is why the cast in NewrequestRow succeeds.
      /// </summary>
      protected override DataRow NewRowFromBuilder (DataRowBuilder builder) {
        return new requestRow (builder);
      }

      /// <summary>
      /// Tells DataTable which row type it holds, for use when it creates typed row arrays.
      /// </summary>
      protected override global::System.Type GetRowType () {
        return typeof (requestRow);
      }
    }

    /// <summary>
    ///Represents strongly named DataRow class.
    ///</summary>
    [global::System.Diagnostics.DebuggerStepThrough ()]
    public class requestRow : DataRow {

      private requestDataTable tablerequest;

      internal requestRow (DataRowBuilder rb) : 
              base (rb) {
        // Cached once so that each property reaches its column object without casting Table again.
        this.tablerequest = ((requestDataTable)(this.Table));
      }

      /// <summary>
      /// An unset value reads as null rather than throwing, as for ListSets' DateStamp row.
      /// </summary>
      public string request_Text {
        // IsNull is checked first because casting DBNull to string throws an InvalidCastException.
        // Every string property of this row follows the same pattern.
        get {
          if (this.IsNull (this.tablerequest.request_TextColumn)) {
            return null;
          }
          else {
            return ((string)(this [this.tablerequest.request_TextColumn]));
          }
        }
        // A value written here becomes the element's text when the set is written as XML.
        set {
          this [this.tablerequest.request_TextColumn] = value;
        }
      }

      /// <summary>
      /// verb and the other string properties return null when unset, so callers get null rather
      /// than an empty string.
      /// </summary>
      public string verb {
        get {
          if (this.IsNull (this.tablerequest.verbColumn)) {
            return null;
          }
          else {
            return ((string)(this [this.tablerequest.verbColumn]));
          }
        }
        set {
          this [this.tablerequest.verbColumn] = value;
        }
      }

      public string metadataPrefix {
        get {
          if (this.IsNull (this.tablerequest.metadataPrefixColumn)) {
            return null;
          }
          else {
            return ((string)(this [this.tablerequest.metadataPrefixColumn]));
          }
        }
        set {
          this [this.tablerequest.metadataPrefixColumn] = value;
        }
      }

      /// <summary>
      /// from and until hold text exactly as given. Nothing here compares them or checks that from
      /// comes before until.
      /// </summary>
      public string from {
        get {
          if (this.IsNull (this.tablerequest.fromColumn)) {
            return null;
          }
          else {
            return ((string)(this [this.tablerequest.fromColumn]));
          }
        }
        set {
          this [this.tablerequest.fromColumn] = value;
        }
      }

      public string until {
        get {
          if (this.IsNull (this.tablerequest.untilColumn)) {
            return null;
          }
          else {
            return ((string)(this [this.tablerequest.untilColumn]));
          }
        }
        set {
          this [this.tablerequest.untilColumn] = value;
        }
      }

      public string identifier {
        get {
          if (this.IsNull (this.tablerequest.identifierColumn)) {
            return null;
          }
          else {
            return ((string)(this [this.tablerequest.identifierColumn]));
          }
        }
        set {
          this [this.tablerequest.identifierColumn] = value;
        }
      }

      public string Set {
        get {
          if (this.IsNull (this.tablerequest.SetColumn)) {
            return null;
          }
          else {
            return ((string)(this [this.tablerequest.SetColumn]));
          }
        }
        set {
          this [this.tablerequest.SetColumn] = value;
        }
      }

      public string ResumptionToken {
        get {
          if (this.IsNull (this.tablerequest.ResumptionTokenColumn)) {
            return null;
          }
          else {
            return ((string)(this [this.tablerequest.ResumptionTokenColumn]));
          }
        }
        set {
          this [this.tablerequest.ResumptionTokenColumn] = value;
        }
      }

      public string sender {
        get {
          if (this.IsNull (this.tablerequest.senderColumn)) {
            return null;
          }
          else {
            return ((string)(this [this.tablerequest.senderColumn]));
          }
        }
        set {
          this [this.tablerequest.senderColumn] = value;
        }
      }

      public string status {
        get {
          if (this.IsNull (this.tablerequest.statusColumn)) {
            return null;
          }
          else {
            return ((string)(this [this.tablerequest.statusColumn]));
          }
        }
        set {
          this [this.tablerequest.statusColumn] = value;
        }
      }

      /// <summary>
      /// Like the other string fields, an unset dateStamp reads as null and is left out of the
      /// written XML.
      /// </summary>
      public string dateStamp {
        get {
          if (this.IsNull (this.tablerequest.dateStampColumn)) {
            return null;
          }
          else {
            return ((string)(this [this.tablerequest.dateStampColumn]));
          }
        }
        set {
          this [this.tablerequest.dateStampColumn] = value;
        }
      }
    }
  }
}
