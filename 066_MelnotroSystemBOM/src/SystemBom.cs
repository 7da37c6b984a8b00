/*
 * In-memory System BOM model, converted to and from SystemBomDto, which does the XML reading and
 * writing. Load builds the model from a parsed DTO, and Save builds a DTO from the model and hands
 * it the stream. Conversion is field by field in both directions, with nested settings copied into
 * fresh objects. Item parameters travel as XML attributes with encoded names, while manufacturer
 * objects are passed through as they are rather than converted.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Melnotro.SystemBOM.DataModel;

namespace Melnotro.SystemBOM
{
    /// <summary>
    /// The System BOM: grid settings, totals and rows, read from and written to the SBOM XML
    /// through <see cref="SystemBomDto"/>.
    /// </summary>
    public class SystemBom
    {
        /// <summary>
        /// Written into every saved file regardless of what was loaded; FromDto never reads the
        /// version.
        /// </summary>
        private const string ExportVersion = "1.0";

        public uint ProductionQuantity { get; set; }
        public string Currency { get; set; }
        public bool MultiVariant { get; set; }
        public double ActualPriceTotal { get; set; }
        public double ActualPricePerBoard { get; set; }
        public double TargetPriceTotal { get; set; }
        public double TargetPricePerBoard { get; set; }
        public int SolutionsPerItem { get; set; }
        public int SuppliersPerSolution { get; set; }
        /// <summary>
        /// Get-only. FromDto fills it from the DTO's Columns, keyed by column name with the caption
        /// as the value.
        /// </summary>
        public Dictionary<string, string> ColumnAliases { get; } = new Dictionary<string, string>();
        public List<ColumnsView> VisibleColumns { get; set; } = new List<ColumnsView>();
        public List<BomSet> BomSets { get; set; } = new List<BomSet>();
        public List<BomCheckIssueLevel> IssueLevels { get; set; } = new List<BomCheckIssueLevel>();
        /// <summary>
        /// Get-only, so loading adds rows to this existing list rather than assigning a new one.
        /// </summary>
        public List<BomItem> Items { get; } = new List<BomItem>();

        public static SystemBom Load(Stream stream) => FromDto(SystemBomDto.Load(stream));

        public static SystemBom Load(TextReader reader) => FromDto(SystemBomDto.Load(reader));

        /// <summary>
        /// The whole DTO is built before Save is called, so a failure during conversion happens
        /// before anything is written to the stream.
        /// </summary>
        public void Save(Stream stream) => ToDto().Save(stream);

        private SystemBomDto ToDto()
        {
            // Used only to create the XmlAttribute objects that carry row parameters; the document
            // itself is never saved.
            var document = new XmlDocument();
            return new SystemBomDto
            {
                ExportVersion = ExportVersion,
                ProductionQuantity = ProductionQuantity,
                Currency = Currency,
                MultiVariant = MultiVariant,
                ActualPriceTotal = ActualPriceTotal,
                ActualPricePerBoard = ActualPricePerBoard,
                TargetPriceTotal = TargetPriceTotal,
                TargetPricePerBoard = TargetPricePerBoard,
                SolutionsPerItem = SolutionsPerItem,
                SuppliersPerSolution = SuppliersPerSolution,
                Columns = ColumnAliases.Select(a => new ColumnDto { Name = a.Key, Caption = a.Value }).ToArray(),
                VisibleColumns = VisibleColumns.Select(ToDto).ToArray(),
                BomSets = BomSets.Select(s => new BomSetDto
                {
                    Name = s.Name,
                    ViewMode = s.ViewMode,
                    ShowNotFitted = s.ShowNotFitted,
                    Columns = s.Columns.Select(ToDto).ToArray(),
                    SortOrder = s.SortOrder.Select(c => new SortColumnDto { Name = c.Name, SortDirection = c.SortDirection }).ToArray(),
                    FilterStrings = s.FilterStrings.Select(f => new FilterViewDto { ViewMode = f.ViewMode, FilterString = f.FilterString }).ToArray()
                }).ToArray(),
                IssueLevels = IssueLevels.Select(l => new BomCheckIssueLevelDto { CheckId = l.CheckId, IssueLevel = l.IssueLevel }).ToArray(),
                Rows = Items.Select(item => new RowDto
                {
                    Parameters = item.Parameters.Select(p =>
                    {
                        // EncodeLocalName escapes characters that are not allowed in an XML name,
                        // so a parameter such as "Design Item Id" becomes a valid attribute name.
                        // FromDto reverses this with DecodeName.
                        var attribute = document.CreateAttribute(XmlConvert.EncodeLocalName(p.Key));
                        // A null parameter value is written as an empty string, so after a save
                        // and load it reads back as an empty string rather than null.
                        attribute.Value = p.Value ?? string.Empty;
                        return attribute;
                    }).ToArray(),
                    Manufacturers = item.Manufacturers.ToArray()
                }).ToArray()
            };
        }

        /// <summary>
        /// Copies the view mode and column widths into DTO form. Used for both the top-level
        /// visible columns and each BOM set's columns.
        /// </summary>
        private static ColumnsViewDto ToDto(ColumnsView view) => new ColumnsViewDto
        {
            ViewMode = view.ViewMode,
            Columns = view.Columns.Select(c => new ColumnWidthDto { Name = c.Name, Width = c.Width }).ToArray()
        };

        /// <summary>
        /// Reverses the DTO conversion; a missing column array becomes an empty list.
        /// </summary>
        private static ColumnsView FromDto(ColumnsViewDto view) => new ColumnsView
        {
            ViewMode = view.ViewMode,
            Columns = (view.Columns ?? new ColumnWidthDto[0]).Select(c => new ColumnWidth { Name = c.Name, Width = c.Width }).ToList()
        };

        /// <summary>
        /// Every array read from the DTO is null-checked and replaced with an empty one, so a file
        /// that lacks any section still loads with empty lists.
        /// </summary>
        private static SystemBom FromDto(SystemBomDto dto)
        {
            var systemBom = new SystemBom
            {
                ProductionQuantity = dto.ProductionQuantity,
                Currency = dto.Currency,
                MultiVariant = dto.MultiVariant,
                ActualPriceTotal = dto.ActualPriceTotal,
                ActualPricePerBoard = dto.ActualPricePerBoard,
                TargetPriceTotal = dto.TargetPriceTotal,
                TargetPricePerBoard = dto.TargetPricePerBoard,
                SolutionsPerItem = dto.SolutionsPerItem,
                SuppliersPerSolution = dto.SuppliersPerSolution,
                VisibleColumns = (dto.VisibleColumns ?? new ColumnsViewDto[0]).Select(FromDto).ToList(),
                BomSets = (dto.BomSets ?? new BomSetDto[0]).Select(s => new BomSet
                {
                    Name = s.Name,
                    ViewMode = s.ViewMode,
                    ShowNotFitted = s.ShowNotFitted,
                    Columns = (s.Columns ?? new ColumnsViewDto[0]).Select(FromDto).ToList(),
                    SortOrder = (s.SortOrder ?? new SortColumnDto[0]).Select(c => new SortColumn { Name = c.Name, SortDirection = c.SortDirection }).ToList(),
                    FilterStrings = (s.FilterStrings ?? new FilterViewDto[0]).Select(f => new FilterStringView { ViewMode = f.ViewMode, FilterString = f.FilterString }).ToList()
                }).ToList(),
                IssueLevels = (dto.IssueLevels ?? new BomCheckIssueLevelDto[0]).Select(l => new BomCheckIssueLevel { CheckId = l.CheckId, IssueLevel = l.IssueLevel }).ToList()
            };

            // A repeated column name overwrites the earlier caption instead of throwing, because
            // the indexer is used rather than Add.
            foreach (var column in dto.Columns ?? new ColumnDto[0])
            {
                systemBom.ColumnAliases[column.Name] = column.Caption;
            }

            foreach (var row in dto.Rows ?? new RowDto[0])
            {
                var item = new BomItem();
                foreach (var attribute in row.Parameters ?? new XmlAttribute[0])
                {
                    // A decoded name that repeats overwrites the earlier value, so the last
                    // attribute wins.
                    item.Parameters[XmlConvert.DecodeName(attribute.LocalName)] = attribute.Value;
                }
                // The ManufacturerData objects from the DTO are added as they are, not copied.
                item.Manufacturers.AddRange(row.Manufacturers ?? new ManufacturerData[0]);
                systemBom.Items.Add(item);
            }

            return systemBom;
        }
    }
}
