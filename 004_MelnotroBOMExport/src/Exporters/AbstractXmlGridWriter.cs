/*
 * Base for XML writers that emit a BomGrid. It wraps the stream with the given encoding and
 * indents with two spaces. Subclasses implement WriteDocument and read the grid through Grid.
 */
namespace Melnotro.BOM.Export.Exporters
{
    using System.IO;
    using System.Text;
    using System.Xml;

    internal abstract class AbstractXmlGridWriter : XmlTextWriter
    {
        protected AbstractXmlGridWriter(Stream stream, BomGrid grid, Encoding encoding) : base(stream, encoding)
        {
            Grid = grid;

            // Настройки форматирования XML-файла
            Formatting = Formatting.Indented;
            IndentChar = ' ';
            Indentation = 2;
        }

        public abstract void WriteDocument();

        protected BomGrid Grid { get; }
    }
}
