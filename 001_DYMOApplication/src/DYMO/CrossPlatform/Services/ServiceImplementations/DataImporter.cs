/*
 * Turns CSV files and Excel workbooks into DataTables of text. FileCanBeOpened checks existence,
 * extension and read access. GetTableNamesFromFile lists the file name for CSV or the sheet names
 * for a workbook. GetDataTableFromFile reads one table's lines as string arrays through ReadText
 * or ReadSheet, then builds named columns and non-empty rows from them. The file type is chosen by
 * extension alone, regardless of its case.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using CsvHelper;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using ExcelDataReader;

namespace DYMO.CrossPlatform.Services.ServiceImplementations
{
    /// <summary>
    /// Reads comma separated text files (one table named after the file) and Excel workbooks (a
    /// table per sheet). Every value is read as text.
    /// </summary>
    [DYMOExport(typeof(IDataImporter))]
    public class DataImporter : IDataImporter
    {
        #region constants

        /// <summary>
        /// Extensions are stored without the dot and in lower case, the form HasExtension compares
        /// against.
        /// </summary>
        private static readonly string[] TextExtensions = { "csv" };
        private static readonly string[] ExcelExtensions = { "xlsx", "xls" };

        #endregion

        #region constructors

        static DataImporter()
        {
            // Old Excel files name their text encoding by code page.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        #endregion

        #region IDataImporter

        /// <summary>
        /// A new dictionary on each read; the first entry offers every extension that can be
        /// imported.
        /// </summary>
        public IDictionary<string, ICollection<string>> Filter => new Dictionary<string, ICollection<string>>
        {
            { "Data files", ExcelExtensions.Concat(TextExtensions).ToList() },
            { "Excel", ExcelExtensions.ToList() },
            { "CSV", TextExtensions.ToList() },
        };

        public bool FileCanBeOpened(string filePath, out string message)
        {
            // An empty message means success. The checks run in order, and only the first failure
            // is reported.
            message = string.Empty;
            if (!File.Exists(filePath))
                message = $"The file '{filePath}' does not exist.";
            else if (!IsText(filePath) && !IsExcel(filePath))
                message = $"Files of type '{Path.GetExtension(filePath)}' cannot be imported.";
            else
            {
                try
                {
                    // Opening and at once closing the file shows it can be read now. Only IO and
                    // access errors become the message; any other exception reaches the caller.
                    using (File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                    }
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    message = e.Message;
                }
            }
            return message.Length == 0;
        }

        public IEnumerable<string> GetTableNamesFromFile(string filePath)
        {
            // A CSV file holds one table, named after the file without its extension.
            if (IsText(filePath))
                return new[] { Path.GetFileNameWithoutExtension(filePath) };

            var names = new List<string>();
            using (Stream stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                // A do-while, because the reader starts on the first sheet; NextResult moves to
                // the next sheet and is false after the last.
                do
                {
                    names.Add(reader.Name);
                }
                while (reader.NextResult());
            }
            return names;
        }

        public bool GetIsHeaderLineSupported(string filePath) => IsText(filePath) || IsExcel(filePath);

        public DataTable GetDataTableFromFile(string filePath, string tableName, bool useFirstRowAsHeaders)
        {
            // Any file that is not CSV is read as a workbook.
            List<string[]> lines = IsText(filePath) ? ReadText(filePath) : ReadSheet(filePath, tableName);

            var table = new DataTable();
            // Lines may differ in length. The widest one sets the column count, and shorter lines
            // leave their remaining cells unset.
            int width = lines.Count == 0 ? 0 : lines.Max(l => l.Length);
            string[] header = useFirstRowAsHeaders && lines.Count > 0 ? lines[0] : new string[0];
            var names = new List<string>();
            for (int i = 0; i < width; i++)
            {
                // Blank or missing header cells get a 1-based name. With headers "Name", " ",
                // "Name", the columns become Name, Column2, Name2.
                string name = i < header.Length && !string.IsNullOrWhiteSpace(header[i]) ? header[i].Trim() : $"Column{i + 1}";
                // Column names identify the values of a row, so a repeated name gets a number.
                string unique = name;
                // Counting starts at 2 and goes up until the name is free, so a third "Name"
                // becomes Name3.
                for (int n = 2; names.Contains(unique); n++)
                    unique = $"{name}{n}";
                names.Add(unique);
                table.Columns.Add(new DataColumn(unique));
            }

            // The header line, when used, is skipped so it does not also become a data row.
            foreach (string[] line in lines.Skip(useFirstRowAsHeaders ? 1 : 0))
            {
                DataRow row = table.NewRow();
                // No line is wider than width, so every index has an entry in names.
                for (int i = 0; i < line.Length; i++)
                    row[names[i]] = line[i];
                if (!row.IsEmpty())
                    table.Rows.Add(row);
            }
            return table;
        }

        #endregion

        #region helpers

        private static bool IsText(string filePath) => HasExtension(filePath, TextExtensions);

        private static bool IsExcel(string filePath) => HasExtension(filePath, ExcelExtensions);

        /// <summary>
        /// A null path has no extension, so it is neither text nor Excel; ".CSV" matches as well as
        /// ".csv".
        /// </summary>
        private static bool HasExtension(string filePath, string[] extensions) =>
            extensions.Contains(Path.GetExtension(filePath ?? string.Empty).TrimStart('.').ToLowerInvariant());

        private static List<string[]> ReadText(string filePath)
        {
            var lines = new List<string[]>();
            // The separator is left for the reader to detect (comma, semicolon, tab...).
            var options = new CsvReaderOptions { HasHeader = false, Separator = null, SkipEmptyLines = true };
            // The true argument lets the reader detect the encoding from a byte order mark.
            using (var reader = new StreamReader(filePath, true))
            using (CsvReader csv = CsvReader.Create(reader, options, false))
            {
                while (csv.Read())
                {
                    // Each record keeps its own field count; GetDataTableFromFile evens out lines
                    // of different lengths.
                    var line = new string[csv.FieldCount];
                    for (int i = 0; i < line.Length; i++)
                        line[i] = csv.GetString(i);
                    lines.Add(line);
                }
            }
            return lines;
        }

        private static List<string[]> ReadSheet(string filePath, string sheetName)
        {
            var lines = new List<string[]>();
            using (Stream stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                // The named sheet, else the first one.
                while (sheetName != null && reader.Name != sheetName)
                {
                    // With a null name the first sheet is read. A name no sheet has throws once
                    // the last sheet is passed.
                    if (!reader.NextResult())
                        throw new ArgumentException($"The workbook has no sheet '{sheetName}'.", nameof(sheetName));
                }
                // Reads only the rows of the sheet the reader stands on; Read is false at that
                // sheet's end.
                while (reader.Read())
                {
                    var line = new string[reader.FieldCount];
                    for (int i = 0; i < line.Length; i++)
                        line[i] = Convert.ToString(reader.GetValue(i), CultureInfo.CurrentCulture) ?? string.Empty;
                    lines.Add(line);
                }
            }
            return lines;
        }

        #endregion
    }
}
