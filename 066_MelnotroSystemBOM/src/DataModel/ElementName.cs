/*
 * Holds the XML tag names that the SBOM DTO classes pass to XmlSerializer attributes, so loading
 * and saving use the same tags; they must be constants to be valid attribute arguments. Most come
 * in pairs: a plural name for the array wrapper and a singular name for each item.
 */
namespace Melnotro.SystemBOM.DataModel
{
    /// <summary>
    /// This class provides names of XML elements within SBOM file.
    /// </summary>
    internal static class ElementName
    {
        /// <summary>
        /// Root element of SystemBomDto, set through XmlRoot.
        /// </summary>
        public const string Grid = "GRID";

        public const string Bands = "BANDS";
        public const string Band = "BAND";

        /// <summary>
        /// Shared by SystemBomDto and ColumnsViewDto for different item types.
        /// </summary>
        public const string Columns = "COLUMNS";
        public const string Column = "COLUMN";

        public const string Rows = "ROWS";
        public const string Row = "ROW";

        public const string Manufacturers = "MANUFACTURERS";
        public const string ManufacturerData = "MANUFACTURERDATA";

        public const string Suppliers = "SUPPLIERS";
        public const string SupplierData = "SUPPLIERDATA";

        public const string VisibleColumns = "VISIBLECOLUMNS";
        /// <summary>
        /// Each item in VISIBLECOLUMNS is one ColumnsViewDto.
        /// </summary>
        public const string ColumnsView = "COLUMNSVIEW";

        public const string BomSets = "BOMSETS";
        public const string BomSet = "BOMSET";

        public const string SortOrder = "SORTORDER";
        public const string SortColumn = "SORTCOLUMN";

        public const string Filters = "FILTERS";
        public const string FilterView = "FILTERVIEW";

        public const string IssueLevels = "ISSUELEVELS";
        public const string IssueLevel = "ISSUELEVEL";
    }
}
