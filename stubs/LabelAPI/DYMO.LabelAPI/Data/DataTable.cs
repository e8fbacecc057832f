// Stand-in for the label engine's data table (imported or address-book data for mapping) (see stubs/README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.LabelAPI.Xml;

namespace DYMO.LabelAPI
{
    /// <summary>A column of a data table.</summary>
    public class DataColumn
    {
        public DataColumn(string columnName)
        {
            ColumnName = columnName;
        }

        public string ColumnName { get; set; }

        public override bool Equals(object obj) => obj is DataColumn c && c.ColumnName == ColumnName;
        public override int GetHashCode() => ColumnName?.GetHashCode() ?? 0;
        public override string ToString() => ColumnName;
    }

    /// <summary>A row of a data table: a value per column name.</summary>
    public class DataRow
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        /// <summary>The value of a column, null when the row has none.</summary>
        public string this[string columnName]
        {
            get => columnName != null && _values.TryGetValue(columnName, out var v) ? v : null;
            set => _values[columnName] = value;
        }

        /// <summary>The value of a column, null when the row has none.</summary>
        public string this[DataColumn column] => this[column?.ColumnName];

        /// <summary>The value of the column at an index, in the order the row's columns were set (the table's order).</summary>
        public string this[int columnIndex] => _values.Values.ElementAt(columnIndex);

        public IEnumerable<string> ColumnNames => _values.Keys;

        public bool IsEmpty() => _values.Values.All(string.IsNullOrEmpty);

        public DataRow Clone()
        {
            var row = new DataRow();
            foreach (var kv in _values)
                row._values[kv.Key] = kv.Value;
            return row;
        }

        public override bool Equals(object obj) => obj is DataRow r && r._values.Count == _values.Count && _values.All(kv => r[kv.Key] == kv.Value);
        public override int GetHashCode() => _values.Count;
    }

    /// <summary>
    /// Data that label objects map: columns and rows. In XML:
    /// &lt;DataTable&gt;&lt;Columns&gt;&lt;DataColumn&gt;name&lt;/DataColumn&gt;…&lt;/Columns&gt;&lt;Rows&gt;&lt;DataRow&gt;&lt;Cell Column="name"&gt;value&lt;/Cell&gt;…&lt;/DataRow&gt;…&lt;/Rows&gt;&lt;/DataTable&gt;.
    /// </summary>
    public class DataTable : IDYMOXMLSerializable
    {
        /// <summary>Columns of the user's own address book start with this.</summary>
        public const string ADDRESS_BOOK_PREFIX = "AddressBook_";

        public DataTable() { }

        /// <summary>Reads a table from XML (the reader is on its element).</summary>
        public DataTable(XmlReader reader)
        {
            Deserialize(reader);
        }

        public EnumerableCollection<DataColumn> Columns { get; } = new EnumerableCollection<DataColumn>();
        public EnumerableCollection<DataRow> Rows { get; private set; } = new EnumerableCollection<DataRow>();

        /// <summary>True when the data came from the address book.</summary>
        public bool IsFromAddressBook { get; set; }

        /// <summary>True when the data came from an opened data file.</summary>
        public bool IsFromOpenFile { get; set; }

        public DataRow NewRow()
        {
            var row = new DataRow();
            foreach (var c in Columns)
                row[c.ColumnName] = string.Empty;
            return row;
        }

        public void SetRowsCollection(EnumerableCollection<DataRow> rows) => Rows = rows;

        public bool HasAddressBookColumn() => Columns.Any(c => c.ColumnName.StartsWith(ADDRESS_BOOK_PREFIX));

        public bool HasMyAddressBookColumn(string columnName) => Columns.Any(c => c.ColumnName == columnName);

        public DataColumn GetFirstAddressBookColumn() => Columns.FirstOrDefault(c => c.ColumnName.StartsWith(ADDRESS_BOOK_PREFIX));

        public DataTable Clone()
        {
            var table = new DataTable { IsFromAddressBook = IsFromAddressBook, IsFromOpenFile = IsFromOpenFile };
            foreach (var c in Columns)
                table.Columns.Add(new DataColumn(c.ColumnName));
            foreach (var r in Rows)
                table.Rows.Add(r.Clone());
            return table;
        }

        #region XML

        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("DataTable");
            writer.WriteStartElement("Columns");
            foreach (var c in Columns)
                writer.WriteElementString("DataColumn", c.ColumnName);
            writer.WriteEndElement();
            writer.WriteStartElement("Rows");
            foreach (var r in Rows)
            {
                writer.WriteStartElement("DataRow");
                foreach (var c in Columns)
                {
                    writer.WriteStartElement("Cell");
                    writer.WriteAttributeString("Column", c.ColumnName);
                    writer.WriteString(r[c.ColumnName] ?? string.Empty);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        public void Deserialize(XmlReader reader)
        {
            Columns.Clear();
            Rows.Clear();
            LabelXml.Children(reader, r =>
            {
                switch (r.Name)
                {
                    case "Columns":
                        LabelXml.Children(r, c =>
                        {
                            if (c.Name != "DataColumn")
                                return false;
                            Columns.Add(new DataColumn(c.ReadElementContentAsString()));
                            return true;
                        });
                        return true;
                    case "Rows":
                        LabelXml.Children(r, row =>
                        {
                            if (row.Name != "DataRow")
                                return false;
                            var dataRow = new DataRow();
                            LabelXml.Children(row, cell =>
                            {
                                if (cell.Name != "Cell")
                                    return false;
                                string column = cell.GetAttribute("Column");
                                dataRow[column] = cell.ReadElementContentAsString();
                                return true;
                            });
                            Rows.Add(dataRow);
                            return true;
                        });
                        return true;
                    default:
                        return false;
                }
            });
        }

        #endregion

        public override bool Equals(object obj) => obj is DataTable t && t.Columns.SequenceEqual(Columns) && t.Rows.SequenceEqual(Rows);
        public override int GetHashCode() => Columns.Count;
    }
}
