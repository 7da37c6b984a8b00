/*
 * Defines the read-only contract the templated exporter pulls data from. A column name resolves to
 * a data name and a header name, cells are read by row index and data name, and report-wide fields
 * are read by name, with each lookup reporting success as a bool.
 */
namespace Melnotro.BOM.Export.Excel.Contracts.Data
{
    public class ColumnDefinition
    {
        public string Name { get; }
        public string DisplayName { get; }

        public ColumnDefinition(string name, string displayName)
        {
            Name = name;
            DisplayName = displayName;
        }
    }

    public interface IExportDataSource
    {
        bool TryGetColumnDefinition(string name, out ColumnDefinition dataColumn);
        int RowCount { get; }
        /// <summary>
        /// In the templated exporter's use, rowIndex runs from 0 to RowCount - 1.
        /// </summary>
        bool TryGetRowCellValue(int rowIndex, string columnName, out object value);

        /// <summary>
        /// Static report level document properties like Title, Author, Company, etc.
        /// </summary>
        bool TryGetFieldValue(string fieldName, out string fieldValue);
    }
}
