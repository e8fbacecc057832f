using System.Collections.Generic;

// The designer names this contract in the label engine's namespace; the importer behind it is the
// services' own (ServiceImplementations/DataService/DataImporter).
namespace DYMO.LabelAPI.Interfaces
{
    /// <summary>
    /// Reads data tables from files: comma separated text and Excel workbooks.
    /// </summary>
    public interface IDataImporter
    {
        /// <summary>
        /// The file dialog filter: a description and the extensions it stands for.
        /// </summary>
        IDictionary<string, ICollection<string>> Filter { get; }

        /// <param name="message">Why the file cannot be opened, else empty.</param>
        bool FileCanBeOpened(string filePath, out string message);

        /// <summary>
        /// The sheets of a workbook; a text file has one table named after the file.
        /// </summary>
        IEnumerable<string> GetTableNamesFromFile(string filePath);

        bool GetIsHeaderLineSupported(string filePath);

        /// <param name="useFirstRowAsHeaders">True: the first row names the columns; otherwise
        /// the columns are named Column1, Column2...</param>
        DataTable GetDataTableFromFile(string filePath, string tableName, bool useFirstRowAsHeaders);
    }
}
