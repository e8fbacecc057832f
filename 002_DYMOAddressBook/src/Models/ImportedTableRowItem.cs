/*
 * Holds one imported table cell: its column name, text, selection state, row and position.
 */
using System;

namespace DYMO.AddressBook.Models
{
    public class ImportedTableRowItem
    {
        public String ColumnName { get; set; }
        public String TextValue { get; set; }
        public bool Selected { get; set; }
        public int TextRow { get; set; }
        public int TextPosition { get; set; }
    }
}
