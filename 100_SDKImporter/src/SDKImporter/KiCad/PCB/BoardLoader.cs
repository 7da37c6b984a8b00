/*
 * Reads a board file whose root list is kicad_pcb into the board model. Each footprint and each
 * graphic or track segment is added to the board's primitives, and the version is kept. Known
 * setup sections are skipped without notice, any other child draws a warning, and every child is
 * reported to NodeProcessed. Exceptions thrown while reading a child, such as an arc with no
 * centre, are not caught here.
 */
using KiCadLib.PCB;

namespace SDKImporter.KiCad.PCB
{
    /// <summary>
    /// Reads a board file: its footprints, graphic items and track segments.
    /// </summary>
    internal class BoardLoader : PCBDocumentLoader
    {
        public BoardLoader(PCBBoard board) : base(board)
        {
        }

        public override bool LoadFromFile()
        {
            var root = LoadTree(Document.SrcFileName, "kicad_pcb");
            if (root == null)
            {
                return false;
            }

            root.IterateChilds((parent, child) =>
            {
                if (child.NameIs("version"))
                {
                    Document.Version = GetNodeValue(child);
                }
                else if (child.NameIn("module", "footprint"))
                {
                    Document.Container.Primitives.Add(LoadFootprint(child));
                }
                else if (child.NameIn("gr_text", "gr_line", "gr_arc", "gr_circle", "gr_rect", "gr_poly", "segment"))
                {
                    Document.Container.Primitives.Add(LoadGraphic(child));
                }
                else if (!child.NameIn("host", "generator", "general", "page", "paper", "title_block", "layers", "setup", "net", "net_class"))
                {
                    LogWarning($"Unknown child '{child}' of '{parent}'.");
                }
                NodeProcessed(child);
            });
            return true;
        }
    }
}
