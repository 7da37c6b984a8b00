/*
 * Builds the schematic model by loading the root sheet file, then going depth first into each
 * sub-sheet file it names. Each loaded sheet is appended to the schematic's sheet list, and its
 * components to the shared component list. A sub-sheet whose file name matches the Filename of a
 * sheet already listed is not loaded again. Loading succeeds when the root sheet loads; a
 * sub-sheet that fails is logged and skipped.
 */
using System.IO;
using SDKImporter.Common;

namespace SDKImporter.KiCad.SCH
{
    /// <summary>
    /// Loads a KiCad version 5 schematic: the root sheet and, once each, the sheets it refers to.
    /// </summary>
    internal class SchematicsV5Loader : DocumentLoader
    {
        public SchematicsV5Loader(KiCadLib.SCH.SchV5Document document) : base(document)
        {
        }

        private new KiCadLib.SCH.SchV5Document Document => (KiCadLib.SCH.SchV5Document)base.Document;

        public override bool LoadFromFile()
        {
            if (!File.Exists(Document.SrcFileName))
            {
                LogError("Document " + Document.SrcFileName + " doesn't exists");
                return false;
            }

            // Each load starts with a fresh schematic, so no sheets remain from an earlier load.
            Document.Schematic = new KiCadLib.SCH.KiCadSchematic();
            KiCadLib.SCH.SchSheet root = LoadSheet(Document.SrcFileName, null);
            if (root == null)
            {
                return false;
            }
            Document.Schematic.MainSheet = root;
            return true;
        }

        private KiCadLib.SCH.SchSheet LoadSheet(string filename, KiCadLib.SCH.SchSheet parent)
        {
            Document.AddLogSection("Loading Schematic - " + filename);
            // Only the root sheet has no parent, and only the root is not marked as a sub-sheet.
            var sheet = new KiCadLib.SCH.SchSheet(Document.Schematic) { ParentSheet = parent, IsSubSheet = parent != null };
            try
            {
                if (!sheet.LoadFromFile(filename, Path.GetDirectoryName(filename)))
                {
                    LogError("Can't read KiCad schematic sheet file '" + filename + "'");
                    return null;
                }
            }
            catch (ImporterException e)
            {
                LogError("Document loading error.\nFile : " + filename + "\n" + e.Message);
                return null;
            }

            // The sheet is listed before its sub-sheets are visited, so a sub-sheet that refers
            // back to it finds it in the list and is skipped.
            Document.Schematic.Sheets.Add(sheet);
            Document.Schematic.AllComponents.AddRange(sheet.Components);
            // Progress is the number of sheets loaded so far against that number plus this sheet's
            // own sub-sheets, so the third sheet with two sub-sheets shows 3 of 5.
            LastProcessedTag = Document.Schematic.Sheets.Count;
            MaxTag = LastProcessedTag + sheet.SubSheets.Count;
            DoProgress();

            foreach (KiCadLib.SCH.SchSheetSpec spec in sheet.SubSheets)
            {
                string name = spec.Filename?.Value;
                if (!string.IsNullOrEmpty(name) && Document.Schematic.Sheets.Find(x => x.Filename == Path.GetFileName(name)) == null)
                {
                    // A sub-sheet name is resolved against the folder of the sheet that refers to
                    // it, so nested references are relative to their parent file.
                    LoadSheet(Path.Combine(Path.GetDirectoryName(filename), name), sheet);
                }
            }
            return sheet;
        }
    }
}
