using System.IO;
using System.Xml.Serialization;

namespace Melnotro.SystemBOM.DataModel
{
    /// <summary>
    /// A DTO for SystemBom object.
    /// </summary>
    [System.Serializable]
    [XmlRoot(ElementName = ElementName.Grid)]
    public sealed class SystemBomDto
    {
        /// <summary>
        /// Gets or sets the export version.
        /// </summary>
        [XmlAttribute(AttributeName = "ExportVersion")]
        public string ExportVersion { get; set; }

        /// <summary>
        /// Gets or sets the production quantity.
        /// </summary>
        [XmlAttribute(AttributeName = "ProductionQuantity")]
        public uint ProductionQuantity { get; set; }

        /// <summary>
        /// Gets or sets the currency.
        /// </summary>
        [XmlAttribute(AttributeName = "Currency")]
        public string Currency { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the bom is multi-variant.
        /// </summary>
        [XmlAttribute(AttributeName = "MultiVariant")]
        public bool MultiVariant { get; set; }

        /// <summary>
        /// Gets or sets the actual total price.
        /// </summary>
        [XmlAttribute(AttributeName = "ActualPriceTotal")]
        public double ActualPriceTotal { get; set; }

        /// <summary>
        /// Gets or sets the actual price per board.
        /// </summary>
        [XmlAttribute(AttributeName = "ActualPricePerBoard")]
        public double ActualPricePerBoard { get; set; }

        /// <summary>
        /// Gets or sets the target total price.
        /// </summary>
        [XmlAttribute(AttributeName = "TargetPriceTotal")]
        public double TargetPriceTotal { get; set; }

        /// <summary>
        /// Gets or sets the target price per board.
        /// </summary>
        [XmlAttribute(AttributeName = "TargetPricePerBoard")]
        public double TargetPricePerBoard { get; set; }

        /// <summary>
        /// Gets or sets the solutions per item.
        /// </summary>
        [XmlAttribute(AttributeName = "SolutionsPerItem")]
        public int SolutionsPerItem { get; set; }

        /// <summary>
        /// Gets or sets the suppliers per solution.
        /// </summary>
        [XmlAttribute(AttributeName = "SuppliersPerSolution")]
        public int SuppliersPerSolution { get; set; }

        /// <summary>
        /// Gets or sets the bands.
        /// </summary>
        [XmlArray(ElementName = ElementName.Bands)]
        [XmlArrayItem(ElementName = ElementName.Band)]
        public BandDto[] Bands { get; set; }

        /// <summary>
        /// Gets or sets the columns.
        /// </summary>
        [XmlArray(ElementName = ElementName.Columns)]
        [XmlArrayItem(ElementName = ElementName.Column)]
        public ColumnDto[] Columns { get; set; }

        /// <summary>
        /// Gets or sets the visible columns.
        /// </summary>
        [XmlArray(ElementName = ElementName.VisibleColumns)]
        [XmlArrayItem(ElementName = ElementName.ColumnsView)]
        public ColumnsViewDto[] VisibleColumns { get; set; }

        /// <summary>
        /// Gets or sets the boms.
        /// </summary>
        [XmlArray(ElementName = ElementName.BomSets)]
        [XmlArrayItem(ElementName = ElementName.BomSet)]
        public BomSetDto[] BomSets { get; set; }

        /// <summary>
        /// Gets or sets the BOM check issue levels.
        /// </summary>
        [XmlArray(ElementName = ElementName.IssueLevels)]
        [XmlArrayItem(ElementName = ElementName.IssueLevel)]
        public BomCheckIssueLevelDto[] IssueLevels { get; set; }

        /// <summary>
        /// Gets or sets the rows.
        /// </summary>
        [XmlArray(ElementName = ElementName.Rows)]
        [XmlArrayItem(ElementName = ElementName.Row)]
        public RowDto[] Rows { get; set; }

        /// <summary>
        /// Loads the <see cref="SystemBomDto"/> from stream.
        /// </summary>
        /// <param name="stream">The file stream.</param>
        /// <returns> Loaded instance of class <see cref="SystemBomDto"/>. </returns>
        public static SystemBomDto Load(Stream stream)
        {
            // A new XmlSerializer is built on each call; for this constructor overload the
            // framework caches the generated serializer assembly, so repeated loads do not leak.
            // Root element must be GRID, otherwise Deserialize throws InvalidOperationException.
            var serializer = new XmlSerializer(typeof(SystemBomDto));
            // Attributes absent from the file keep their defaults, e.g. zero prices and false
            // MultiVariant; missing arrays stay null rather than empty.
            return (SystemBomDto)serializer.Deserialize(stream);
        }

        /// <summary>
        /// Loads the <see cref="SystemBomDto"/> from a TextReader.
        /// </summary>
        /// <param name="reader">A TextReader that will be used as the input.</param>
        /// <returns> Loaded instance of class <see cref="SystemBomDto"/>. </returns>
        public static SystemBomDto Load(TextReader reader)
        {
            // Same contract as the stream overload, but the reader's own decoding is used instead
            // of the encoding declared in the XML.
            var serializer = new XmlSerializer(typeof(SystemBomDto));
            // Malformed XML or an unknown enum text such as ViewMode fails here with
            // InvalidOperationException wrapping the inner error.
            return (SystemBomDto)serializer.Deserialize(reader);
        }

        /// <summary>
        /// Saves the SystemBomDto instance to the stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void Save(Stream stream)
        {
            // Output is written through the caller's stream, which is neither closed nor rewound;
            // the caller owns its lifetime and position.
            var serializer = new XmlSerializer(typeof(SystemBomDto));
            // Null arrays are omitted from the output, so a save and load round trip keeps them
            // null.
            serializer.Serialize(stream, this);
        }
    }
}
