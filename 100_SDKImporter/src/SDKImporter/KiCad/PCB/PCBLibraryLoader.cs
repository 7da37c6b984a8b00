/*
 * Turns each footprint file listed in the library document's module list into a component added to
 * the document's container. A file that yields no tree is skipped, and the result tells whether at
 * least one footprint was loaded.
 */
using KiCadLib.PCB;

namespace SDKImporter.KiCad.PCB
{
    /// <summary>
    /// Reads each footprint file of a library into a footprint of the library's container.
    /// </summary>
    internal class PCBLibraryLoader : PCBDocumentLoader
    {
        public PCBLibraryLoader(PCBLibraryDocument document) : base(document)
        {
        }

        private new PCBLibraryDocument Document => (PCBLibraryDocument)base.Document;

        public override bool LoadFromFile()
        {
            bool loaded = false;
            foreach (var module in Document.ModuleList)
            {
                Document.AddLogSection("Loading Footprint - " + module.Value);
                // LoadTree gets the file path and the keywords "module" and "footprint"; a null
                // result skips only this file.
                var root = LoadTree(module.Value, "module", "footprint");
                if (root == null)
                {
                    continue;
                }
                PCBComponent footprint = LoadFootprint(root);
                // A footprint with no name of its own takes the module list's key.
                if (string.IsNullOrEmpty(footprint.Footprint)) footprint.Footprint = module.Key;
                Document.Container.Primitives.Add(footprint);
                loaded = true;
            }
            return loaded;
        }
    }
}
