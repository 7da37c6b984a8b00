/*
 * Reads a KiCad 6 schematic and its whole sheet hierarchy into a KiCadSchematic held by the
 * document. LoadFromFile starts at the top file. LoadSheet checks, parses and registers one sheet,
 * then recurses into each referenced sheet that is not yet loaded. LoadSheetFromFile checks that
 * the first meaningful line opens a kicad_sch list, parses the file into an EDIF node tree and
 * stores it in RootNode. LoadSheetFromNode then hands each top-level child, by token name, to a
 * Load method that fills the sheet's Items, Components, SubSheets, Bitmaps, Instances or page
 * data. Embedded library symbols go to Document.Symbols through inherited symbol-library helpers.
 */
using System;
using System.IO;
using System.Collections.Generic;

using EDIF;
using SDKImporter.Common;
using KiCadLib.SCH;
using SDKImporter.KiCad.SCH;
using KiCadStringUtil;

namespace SDKImporter.KiCad.SCH
{
    /// <summary>
    /// Class that loads KiCad version 6.0 schematic files
    /// </summary>
    /// <seealso cref="SDKImporter.KiCad.SCH.SymbolLibraryV6Loader" />
    internal class SchematicsV6Loader : SymbolLibraryV6Loader
    {
        /// <summary>
        /// Gets the document.
        /// </summary>
        /// <value>
        /// The document.
        /// </value>
        private KiCadLib.SCH.SchV6Document Document
        {
            get
            {
                // The cast succeeds as long as the base keeps the SchV6Document given to the
                // constructor, which accepts no other type.
                return (KiCadLib.SCH.SchV6Document)base.Document;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SchematicsV6Loader"/> class.
        /// </summary>
        /// <param name="document">The schematic V6 document.</param>
        public SchematicsV6Loader(KiCadLib.SCH.SchV6Document document) : base(document)
        {

        }

        /// <summary>
        /// Loads a schematic file.
        /// </summary>
        /// <returns></returns>
        public override bool LoadFromFile()
        {
            // Only the top file's existence decides the result: once it exists, true is returned
            // even if LoadSheet fails and MainSheet stays unset. Failures below that point are
            // reported only through the log.
            if (File.Exists(this.Document.SrcFileName) == false)
            {
                string str = "Document " + this.Document.SrcFileName + " doesn't exists";
                LogError(str);
                return false;
            }

            // A fresh schematic replaces any earlier one, so calling LoadFromFile again reloads
            // from scratch instead of appending sheets.
            this.Document.Schematic = new KiCadLib.SCH.KiCadSchematic();

            // The top sheet is loaded with no parent; LoadSheet fills schematic.Sheets and
            // AllComponents for the whole hierarchy as it recurses.
            KiCadLib.SCH.SchSheet root = this.LoadSheet(Document.SrcFileName, Document.Schematic);
            if (root != null) this.Document.Schematic.MainSheet = root;

            return true;
        }

        /// <summary>
        /// Loads the sheet.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <param name="schematic">The schematic.</param>
        /// <param name="parent">The parent.</param>
        /// <returns></returns>
        private KiCadLib.SCH.SchSheet LoadSheet(string filename, KiCadLib.SCH.KiCadSchematic schematic, KiCadLib.SCH.SchSheet parent = null)
        {
            // Each sheet, including every sub-sheet reached by recursion, gets its own log section
            // named after its full path.
            this.Document.AddLogSection("Loading Schematic - " + filename);

            // Sub-sheet file names are resolved relative to this directory, the folder of the
            // sheet that references them, not the top file's folder.
            string path = Path.GetDirectoryName(filename);

            KiCadLib.SCH.SchSheet sheet = new KiCadLib.SCH.SchSheet(schematic);

            // Only the bare name is stored; it is the key used below to detect sheets that are
            // already loaded.
            sheet.Filename = Path.GetFileName(filename);

            if (LoadSheetFromFile(filename, sheet) == false)
            {
                // The message names the referring sheet when there is one, so a broken sub-sheet
                // can be traced back to its parent.
                this.Document.LogError(parent == null ? "Can't read KiCad schematc sheet file '" + filename + "'" : "Can't read KiCad schematc '" + parent.Filename + "' sub-sheet file '" + filename + "'");
                return null;
            }

            sheet.ParentSheet = parent;
            // The sheet is added to Sheets before its sub-sheets are visited. A sub-sheet that
            // points back to this file, or to any ancestor, is therefore found by the check below
            // and not loaded again, which keeps the recursion finite.
            schematic.Sheets.Add(sheet);

            // Components of each loaded sheet are appended to the schematic-wide list in load
            // order: parent first, then its sub-sheets depth first.
            schematic.AllComponents.AddRange(sheet.Components);

            // Find all sub-sheets and load them if any..
            if (sheet.SubSheets != null && sheet.SubSheets.Count > 0)
            {
                foreach (KiCadLib.SCH.SchSheetSpec spec in sheet.SubSheets)
                {
                    // filename is reused here as the sub-sheet's combined path. path still holds
                    // this sheet's directory, so every sub-sheet in the loop resolves against the
                    // same folder.
                    filename = Path.Combine(path, spec.Filename.Value);
                    // Matching uses the file name without its directory, so a sheet referenced
                    // from several places, or several times on one page, is loaded only once.
                    // Example: two sheet symbols both pointing to 'power.kicad_sch' produce one
                    // loaded sheet.
                    if (schematic.Sheets.Find(x => x.Filename == Path.GetFileName(spec.Filename.Value)) == null)
                    {
                        LogEvent("Loading sub-sheet: " + spec.Filename.Value + " of " + sheet.Filename + ".");
                        // The recursive call passes this sheet as parent. A failed sub-sheet is
                        // logged and skipped, and the remaining sub-sheets are still loaded.
                        LogEvent(LoadSheet(filename, schematic, sheet) != null ?
                            "Successfully load sub-sheet: " + spec.Filename.Value + " of " + sheet.Filename + "." :
                            "Error while loading sub-sheet: " + spec.Filename.Value + " of " + sheet.Filename + ".");
                    }
                }
            }

            // Returned even when some sub-sheets failed; only a failure of this sheet's own file
            // yields null.
            return sheet;
        }

        /// <summary>
        /// Loads a sheet from a file.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <param name="sheet">The sheet.</param>
        /// <returns></returns>
        private bool LoadSheetFromFile(string filename, KiCadLib.SCH.SchSheet sheet)
        {
            // Checked here as well because sub-sheet paths come from the file content rather than
            // from the caller.
            if (File.Exists(filename) == false)
            {
                string str = "Document " + filename + " doesn't exists";
                LogError(str);
                return false;
            }

            EDIF.EDIFNode rootNode;
            EDIF.EDIFLoader el = new EDIFLoader();
            // Progress of the EDIF parse is forwarded to the handler inherited from the base
            // loader.
            el.OnProgress += new ProgressDelegate(LoadProgresHandler);
            try
            {
                // The true argument lets the reader detect the encoding from a byte order mark.
                // This pass only peeks at the header; the reader is closed before the real parse
                // opens the file again.
                using (StreamReader sr = new StreamReader(filename, true))
                {
                    string line = sr.ReadLine();
                    // Leading lines that are blank or start with '#' are skipped, so a header
                    // comment does not hide the root token.
                    while (line != null && (line.StartsWith("#") || string.IsNullOrWhiteSpace(line)))
                    {
                        line = sr.ReadLine();
                    }
                    // The first meaningful line must begin with '(kicad_sch'. Anything else, or an
                    // empty file, is rejected before the full parse is attempted.
                    if (line == null || line.StartsWith(@"(kicad_sch") == false)
                    {
                        string msg = "'kicad_sch' node not found in document: " + filename;
                        LogError(msg);
                        return false;
                    }
                }

                // A fresh root node per file keeps the trees of different sheets apart; the parsed
                // top-level lists become its children.
                rootNode = new EDIF.EDIFNode(0);
                el.LoadFromFile(filename, rootNode);
            }
            catch (ImporterException E)
            {
                // Only ImporterException is caught here; other exception types raised by the
                // parser pass to the caller.
                string msg = "Document loading error." +
                    "\n" + "File : " + filename +
                    "\n" + E.Message;
                LogError(msg);
                return false;
            }

            try
            {
                // The kicad_sch list is looked up as a child of the root node created above.
                EDIF.EDIFNode designNode = GetNodeChildByName(rootNode, "kicad_sch");
                if (designNode == null)
                {
                    string msg = "'kicad_sch' node not found in document: " + filename;
                    LogError(msg);
                }

                // RootNode is inherited state and is replaced by every sheet load. After the
                // recursion in LoadSheet it holds the tree of the last file parsed, which need not
                // be this one.
                RootNode = rootNode;
                // The result of the node walk becomes the result of the file load.
                return LoadSheetFromNode(designNode, sheet);
            }
            catch (ImporterException E)
            {
                string msg = "Document load critical error" +
                    "\n" + " File : " + filename +
                    "\n" + " " + E.Message;
                LogError(msg);
                return false;
            }
        }

        /// <summary>
        /// Loads a sheet from a root node.
        /// </summary>
        /// <param name="designNode">The design node.</param>
        /// <param name="sheet">The sheet.</param>
        /// <returns></returns>
        private bool LoadSheetFromNode(EDIF.EDIFNode designNode, KiCadLib.SCH.SchSheet sheet)
        {
            designNode.CheckName("kicad_sch");

            // Children are handled in file order, one branch per token. Later tokens of the same
            // kind overwrite single values such as version or uuid, while repeated items such as
            // wires or symbols accumulate.
            designNode.IterateChilds((node, child) =>
            {
                if (child.NameIs("version"))
                {
                    sheet.Version = child.GetValue(1);
                }
                else if (child.NameIs("host"))
                {
                    // A host token always sets Host, while a generator token sets it only when
                    // Host is still empty. Host therefore wins when both are present, in either
                    // order.
                    sheet.Host = child.GetValue(1);
                }
                else if (child.NameIs("generator"))
                {
                    this.LoadGenerator(child, sheet);
                }
                else if (child.NameIs("page"))
                {
                    this.LoadPage(child, sheet);
                }
                else if (child.NameIs("paper"))
                {
                    this.LoadPaper(child, sheet);
                }
                else if (child.NameIs("title_block"))
                {
                    this.LoadTitleBlock(child, sheet);
                }
                else if (child.NameIs("lib_symbols"))
                {
                    // Library symbols go to the document-wide Symbols list, not to the sheet, so
                    // the embedded libraries of every sheet end up in one collection.
                    this.LoadLibSymbols(child);
                }
                else if (child.NameIs("junction"))
                {
                    this.LoadJunction(child, sheet);
                }
                else if (child.NameIn("no_connect"))
                {
                    this.LoadNoConnect(child, sheet);
                }
                else if (child.NameIn("wire", "bus", "polyline"))
                {
                    this.LoadWire(child, sheet);
                }
                else if (child.NameIn("text", "label", "global_label", "hierarchical_label"))
                {
                    this.LoadSchText(child, sheet);
                }
                else if (child.NameIn("symbol"))
                {
                    this.LoadSchSymbol(child, sheet);
                }
                else if (child.NameIn("sheet"))
                {
                    this.LoadSchSheetSymbol(child, sheet);
                }
                else if (child.NameIn("symbol_instances"))
                {
                    this.LoadSchSymbolInstances(child, sheet);
                }
                else if (child.NameIn("image"))
                {
                    this.LoadSchImage(child, sheet);
                }
                else if (child.NameIn("uuid"))
                {
                    sheet.Uuid = this.GetNodeValue(child);
                }
                else if (!child.NameIn("sheet_instances"))
                {
                    this.LogWarning($"Unknown child '{child}' of '{node}'.");
                }
                // NodeProcessed runs for every child, recognised or not, after its branch has
                // finished.
                NodeProcessed(child);
            });

            // The walk itself always reports success; problems inside children surface only as log
            // warnings or exceptions.
            return true;
        }

        /// <summary>
        /// Loads the junction token.
        /// </summary>
        /// <param name="node">The token node.</param>
        /// <param name="sheet">The schematic sheet.</param>
        private void LoadJunction(EDIF.EDIFNode node, KiCadLib.SCH.SchSheet sheet)
        {
            // A null sheet makes the call do nothing rather than raise an error.
            if (sheet == null) return;
            node.CheckName("junction");

            // No child is required; a token without 'at' is still added with whatever position
            // SchJunction starts with. diameter and color are not stored.
            KiCadLib.SCH.SchJunction junction = new KiCadLib.SCH.SchJunction();

            node.IterateChilds((subNode, child) =>
            {
                if (child.NameIs("at"))
                {
                    junction.Pos = KiCadPointFromNode(child);
                }
                else if (child.NameIs("diameter") || child.NameIs("color"))
                {
                    // Do nothing yet
                }
                else if (child.NameIs("uuid"))
                {
                    junction.Uuid = this.GetNodeValue(child);
                }
                else
                {
                    base.LogWarning($"Unknown child {child} of {node}.");
                }
            });

            // Junctions, no-connects, wires, texts and symbols all share the sheet's Items list,
            // in file order.
            sheet.Items.Add(junction);
        }

        /// <summary>
        /// Loads the no connect token.
        /// </summary>
        /// <param name="node">The token node.</param>
        /// <param name="sheet">The schematic sheet.</param>
        private void LoadNoConnect(EDIF.EDIFNode node, KiCadLib.SCH.SchSheet sheet)
        {
            if (sheet == null) return;
            node.CheckName("no_connect");
            // Only the position is read; any other child is logged and ignored.
            KiCadLib.SCH.SchNoConnect item = new KiCadLib.SCH.SchNoConnect();

            node.IterateChilds((subNode, child) =>
            {
                if (child.NameIs("at"))
                {
                    item.Pos = KiCadPointFromNode(child);
                }
                else
                {
                    base.LogWarning($"Unknown child {child} of {node}.");
                }
            });

            sheet.Items.Add(item);
        }

        /// <summary>
        /// Loads a schematic V6 text token or label token.
        /// </summary>
        /// <param name="node">The EDIF node.</param>
        /// <param name="sheet">The sheet.</param>
        private void LoadSchText(EDIF.EDIFNode node, KiCadLib.SCH.SchSheet sheet)
        {
            if (node == null || sheet == null)
                return;

            node.CheckName("text", "label", "global_label", "hierarchical_label");

            KiCadLib.SCH.SchText sText = new KiCadLib.SCH.SchText();
            sText.IsV6 = true;
            // The kind is taken from the token name itself, so the same loader serves plain text
            // and the three label kinds.
            sText.SetTextTypeFromV6Token(node.Name);
            LoadTextBase(node, sText);
            sheet.Items.Add(sText);
        }

        /// <summary>
        /// Loads the sch symbol token.
        /// </summary>
        /// <param name="node">The symbol node.</param>
        /// <param name="sheet">The schematic sheet.</param>
        private void LoadSchSymbol(EDIF.EDIFNode node, KiCadLib.SCH.SchSheet sheet)
        {
            if (node == null || sheet == null)
                return;

            node.CheckName("symbol");

            // One instance is built per symbol token. Its child tokens may come in any order
            // except where noted below.
            KiCadLib.SCH.SchCmpInstance comp = new KiCadLib.SCH.SchCmpInstance();

            node.IterateChilds((subNode, child) =>
            {
                if (child.NameIs("lib_name"))
                {
                    // lib_name always replaces the specifier, while lib_id fills it only when
                    // still empty, so lib_name takes precedence whichever comes first.
                    comp.Symbol = new KiCadLib.SCH.SchPartSpecifier(GetNodeValue(child));
                }
                else if (child.NameIs("lib_id"))
                {
                    if (comp.Symbol == null) comp.Symbol = new KiCadLib.SCH.SchPartSpecifier(GetNodeValue(child));
                }
                else if (child.NameIs("at"))
                {
                    comp.Position = KiCadPointFromNode(child);
                    // The angle is read from value 3 of the at token as a coordinate and rounded
                    // by Convert.ToInt32, which rounds halves to even; a missing angle gives 0.
                    // Example: (at 100 50 90) gives rotation 90.
                    comp.Rotation = Convert.ToInt32(GetNodeValueAsCoord(child, 3) ?? 0);
                }
                else if (child.NameIs("mirror"))
                {
                    // Mirror x sets only the flag. Mirror y is stored as the same flag plus a half
                    // turn: rotation 90 becomes 270, and 270 becomes 90. Because at assigns
                    // Rotation outright, this adjustment survives only when mirror comes after at.
                    if (GetNodeValue(child) == "x") comp.Mirror = true;
                    else if (GetNodeValue(child) == "y")
                    {
                        comp.Mirror = true;
                        comp.Rotation = (comp.Rotation + 180) % 360;
                    }
                }
                else if (child.NameIs("unit"))
                {
                    // A missing or non-numeric unit becomes 0, and so does a missing convert value
                    // below.
                    comp.UnitNumber = GetNodeValueAsInt(child) ?? 0;
                }
                else if (child.NameIs("convert"))
                {
                    comp.AlternateNumber = GetNodeValueAsInt(child) ?? 0;
                }
                else if (child.NameIs("in_bom"))
                {
                    // Missing or unreadable yes/no values default to true for both BOM and board
                    // inclusion.
                    comp.IncludeInBom = KiCadBoolFromNodeOrDefault(child, true);
                }
                else if (child.NameIs("on_board"))
                {
                    comp.IncludeOnBoard = KiCadBoolFromNodeOrDefault(child, true);
                }
                else if (child.NameIs("uuid"))
                {
                    comp.Uuid = this.GetNodeValue(child);
                }
                else if (child.NameIs("property"))
                {
                    this.LoadSchSymbolProperty(child, comp);
                }
                else if (child.NameIs("pin"))
                {
                    // Pin tokens with too few values come back null and are skipped.
                    KiCadLib.SCH.SchCmpInstancePin pin = this.LoadSchSymbolInstancePin(child);
                    if (pin != null)
                    {
                        comp.Pins.Add(pin);
                    }
                }
                else if (child.NameIs("fields_autoplaced"))
                {
                    comp.FieldsAutoplaced = true;
                }
                else
                {
                    base.LogWarning($"Unknown child {child} of {node}.");
                }
            });

            // Components is created on first use. The symbol goes into it, which LoadSheet copies
            // into the schematic-wide list, and also into Items alongside the other placed
            // elements.
            if (sheet.Components == null)
                sheet.Components = new List<KiCadLib.SCH.SchCmpBase>();

            sheet.Components.Add(comp);
            sheet.Items.Add(comp);
        }

        /// <summary>
        /// Loads the sch sheet symbol.
        /// </summary>
        /// <param name="node">The symbol node.</param>
        /// <param name="sheet">The sheet.</param>
        private void LoadSchSheetSymbol(EDIF.EDIFNode node, KiCadLib.SCH.SchSheet sheet)
        {
            if (node == null || sheet == null)
                return;

            node.CheckName("sheet");

            // The sheet symbol becomes a SchSheetSpec; LoadSheet later reads its Filename property
            // to find and load the referenced file.
            KiCadLib.SCH.SchSheetSpec subSheetSpec = new KiCadLib.SCH.SchSheetSpec();

            node.IterateChilds((subNode, child) =>
            {
                if (child.NameIs("at"))
                {
                    subSheetSpec.Position = KiCadPointFromNode(child);
                }
                else if (child.NameIs("size"))
                {
                    subSheetSpec.Size = KiCadPointFromNode(child);
                }
                else if (child.NameIs("stroke"))
                {
                    subSheetSpec.Stroke = LoadStroke(child);
                }
                else if (child.NameIs("fill"))
                {
                    subSheetSpec.Fill = LoadFillType(child);
                }
                else if (child.NameIs("uuid"))
                {
                    // The uuid of a sheet symbol is kept in Timestamp.
                    subSheetSpec.Timestamp = GetNodeValue(child);
                }
                else if (child.NameIs("property"))
                {
                    // Property number 0 becomes the sheet name and 1 the file name; properties
                    // with any other number are read but dropped.
                    KiCadLib.SCH.SymField prop = this.LoadProperty(child);
                    if (prop != null)
                    {
                        prop.IsV6 = true;
                        if (prop.Number == 0)
                        {
                            subSheetSpec.Name = prop;
                        }
                        else if (prop.Number == 1)
                        {
                            subSheetSpec.Filename = prop;
                        }
                    }
                }
                else if (child.NameIs("pin"))
                {
                    KiCadLib.SCH.SchSheetEntry sheetEntry = this.LoadSchSheetSymbolPin(child);
                    if (sheetEntry != null)
                    {
                        // Each sheet pin becomes an entry. LoadSchSheetSymbolPin returns null only
                        // for a null node, so in practice none are filtered.
                        subSheetSpec.SheetEntries.Add(sheetEntry);
                    }
                }
                else
                {
                    this.LogWarning($"Unknown child {child} of {node}.");
                }
            });

            if (sheet.SubSheets == null)
                sheet.SubSheets = new List<KiCadLib.SCH.SchSheetSpec>();

            // SubSheets is created on first use; its entries drive the recursion in LoadSheet.
            sheet.SubSheets.Add(subSheetSpec);
        }

        /// <summary>
        /// Loads the sch sheet symbol pin token.
        /// </summary>
        /// <param name="node">The pin node.</param>
        /// <returns></returns>
        private KiCadLib.SCH.SchSheetEntry LoadSchSheetSymbolPin(EDIF.EDIFNode node)
        {
            if (node == null)
                return null;

            node.CheckName("pin");

            KiCadLib.SCH.SchSheetEntry sheetEntry = new KiCadLib.SCH.SchSheetEntry();
            // The first value is taken as the entry's text and the second as its shape token.
            // Example: (pin "CLK" input ...) gives value CLK and passes input to
            // SetShapeFromV6Token.
            sheetEntry.Value = this.GetNodeValue(node);
            sheetEntry.SetShapeFromV6Token(this.GetNodeValue(node, 2));

            node.IterateChilds((subNode, child) =>
            {
                if (child.NameIs("at"))
                {
                    this.LoadTextLocation(child, sheetEntry);
                }
                else if (child.NameIs("effects"))
                {
                    this.LoadTextEffects(child, sheetEntry);
                }
                else
                {
                    base.LogWarning($"Unknown child {child} of {node}.");
                }
            });

            return sheetEntry;
        }

        /// <summary>
        /// Loads the sch symbol property token.
        /// </summary>
        /// <param name="node">The property node.</param>
        /// <param name="comp">The symbol instance.</param>
        private void LoadSchSymbolProperty(EDIF.EDIFNode node, KiCadLib.SCH.SchCmpInstance comp)
        {
            if (node == null || comp == null)
                return;

            node.CheckName("property");

            // A property token with fewer than two values is skipped before LoadProperty runs.
            if (node.ValueCount < 2) return;

            KiCadLib.SCH.SymField prop = base.LoadProperty(node);

            if (prop != null)
            {
                prop.IsV6 = true;

                // Numbers 0 to 3 fill the four fixed fields: reference, value, footprint and
                // documentation link. Every higher number is appended as a user field in file
                // order; for example, a property numbered 4 goes to UserFields.
                if (prop.Number == 0)
                {
                    comp.ReferenceField = prop;
                }
                else if (prop.Number == 1)
                {
                    comp.ValueField = prop;
                }
                else if (prop.Number == 2)
                {
                    comp.PcbFootprintField = prop;
                }
                else if (prop.Number == 3)
                {
                    comp.UserDocLinkField = prop;
                }
                else
                {
                    comp.UserFields.Add(prop);
                }
            }
        }

        /// <summary>
        /// Loads the instance pin token information.
        /// </summary>
        /// <param name="node">The pin node.</param>
        /// <returns></returns>
        private KiCadLib.SCH.SchCmpInstancePin LoadSchSymbolInstancePin(EDIF.EDIFNode node)
        {
            if (node == null) return null;
            node.CheckName("pin");

            // Pins need at least two values; otherwise null is returned and the caller drops the
            // pin.
            if (node.ValueCount < 2) return null;

            // The pin is keyed by its first value, and only a uuid child is read.
            KiCadLib.SCH.SchCmpInstancePin result = new KiCadLib.SCH.SchCmpInstancePin(this.GetNodeValue(node));

            node.IterateChilds((subNode, child) =>
            {
                if (child.NameIs("uuid"))
                {
                    result.Uuid = GetNodeValue(child);
                }
                else
                {
                    base.LogWarning($"Unknown child {child} of {node}.");
                }
            });

            return result;
        }

        /// <summary>
        /// Loads the schematic symbol instances tokens.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="sheet">The sheet.</param>
        private void LoadSchSymbolInstances(EDIF.EDIFNode node, KiCadLib.SCH.SchSheet sheet)
        {
            // The caller must pass a non-null node and sheet; neither is checked here.
            node.CheckName("symbol_instances");

            node.IterateChilds((subNode, child) =>
            {
                // Each path entry becomes an instance record appended to this sheet's Instances,
                // so the sheet keeps every hierarchical path listed in its file.
                if (child.NameIs("path"))
                {
                    KiCadLib.SCH.SchInstance instance = this.LoadSchSymbolInstance(child);
                    if (instance != null)
                    {
                        sheet.Instances.Add(instance);
                    }
                }
                else
                {
                    base.LogWarning($"Unknown child {child} of {node}.");
                }
            });
        }

        /// <summary>
        /// Loads the schematic symbol instance child tokens.
        /// </summary>
        /// <param name="node">The node.</param>
        private KiCadLib.SCH.SchInstance LoadSchSymbolInstance(EDIF.EDIFNode node)
        {
            if (node == null) return null;
            node.CheckName("path");

            KiCadLib.SCH.SchInstance instance = new KiCadLib.SCH.SchInstance();

            // The path string identifies the instance, and reference, unit, value and footprint
            // describe it. A unit that cannot be read is stored as null rather than given a
            // default.
            instance.Path = this.GetNodeValue(node);
            node.IterateChilds((subNode, child) =>
            {
                if (child.NameIs("reference"))
                {
                    instance.Reference = GetNodeValue(child);
                }
                else if (child.NameIs("unit"))
                {
                    instance.Unit = GetNodeValueAsInt(child);
                }
                else if (child.NameIs("value"))
                {
                    instance.Value = GetNodeValue(child);
                }
                else if (child.NameIs("footprint"))
                {
                    instance.Footprint = GetNodeValue(child);
                }
                else
                {
                    base.LogWarning($"Unknown child {child} of {node}.");
                }
            });

            return instance;
        }

        /// <summary>
        /// Loads the image token.
        /// </summary>
        /// <param name="node">The image node.</param>
        /// <param name="sheet">The sheet.</param>
        private void LoadSchImage(EDIF.EDIFNode node, KiCadLib.SCH.SchSheet sheet)
        {
            if (node == null || sheet == null) return;

            node.CheckName("image");

            KiCadLib.SCH.SchBitmap bitmap = new KiCadLib.SCH.SchBitmap();

            node.IterateChilds((subNode, child) =>
            {
                if (child.NameIs("at"))
                {
                    bitmap.Position = KiCadPointFromNode(child);
                }
                else if (child.NameIs("scale"))
                {
                    // A missing scale value falls back to 1.0, the unscaled size.
                    bitmap.Scale = GetNodeValueAsCoord(child, 1) ?? 1.0;
                }
                else if (child.NameIs("data"))
                {
                    // The Base64 payload can be split across several values. All values from 1 on
                    // are joined in order before decoding, and Convert.FromBase64String throws
                    // FormatException when the joined text is not valid Base64.
                    string value = string.Empty;
                    for (int i = 1; i < child.ValueCount; i++)
                    {
                        value += GetNodeValue(child, i);
                    }
                    byte[] bytes = Convert.FromBase64String(value);
                    // The decoded bytes are appended one by one to the bitmap's existing Data
                    // list.
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        bitmap.Data.Add(bytes[i]);
                    }
                }
                else
                {
                    base.LogWarning($"Unknown child {child} of {node}.");
                }
            });

            // Bitmaps have their own list and are not added to Items.
            sheet.Bitmaps.Add(bitmap);
        }

        /// <summary>
        /// Loads the paper token information.
        /// </summary>
        /// <param name="node">The paper node.</param>
        /// <param name="sheet">The sheet.</param>
        private void LoadPaper(EDIF.EDIFNode node, KiCadLib.SCH.SchSheet sheet)
        {
            if (sheet == null || node == null)
                return;

            node.CheckName("paper");
            // The first value names the paper; any later value equal to portrait sets the
            // orientation flag.
            string paper_name = GetNodeValue(node);
            sheet.PaperName = paper_name;
            bool portrait = false;

            node.IterateValues((subNode, value) =>
            {
                if (value.Equals("portrait"))
                {
                    portrait = true;
                }
            });

            // Known names map to predefined sizes, and any other name becomes the custom size.
            // Matching is case sensitive, apart from the two spellings listed for user and custom.
            switch (paper_name)
            {
                case "A5": sheet.Size = KiCadLib.SCH.PageSize.PageSizeA5; break;
                case "A4": sheet.Size = KiCadLib.SCH.PageSize.PageSizeA4; break;
                case "A3": sheet.Size = KiCadLib.SCH.PageSize.PageSizeA3; break;
                case "A2": sheet.Size = KiCadLib.SCH.PageSize.PageSizeA2; break;
                case "A1": sheet.Size = KiCadLib.SCH.PageSize.PageSizeA1; break;
                case "A0": sheet.Size = KiCadLib.SCH.PageSize.PageSizeA0; break;
                case "A": sheet.Size = KiCadLib.SCH.PageSize.PageSizeA; break;
                case "B": sheet.Size = KiCadLib.SCH.PageSize.PageSizeB; break;
                case "C": sheet.Size = KiCadLib.SCH.PageSize.PageSizeC; break;
                case "D": sheet.Size = KiCadLib.SCH.PageSize.PageSizeD; break;
                case "E": sheet.Size = KiCadLib.SCH.PageSize.PageSizeE; break;
                case "GERBER": sheet.Size = KiCadLib.SCH.PageSize.PageSizeGERBER; break;
                case "USLetter": sheet.Size = KiCadLib.SCH.PageSize.PageSizeUSLetter; break;
                case "USLegal": sheet.Size = KiCadLib.SCH.PageSize.PageSizeUSLegal; break;
                case "USLedger": sheet.Size = KiCadLib.SCH.PageSize.PageSizeUSLedger; break;
                case "User":
                case "user":
                case "Custom":
                case "custom":
                    // User and custom sizes read width and height in millimetres from values 2 and
                    // 3 and convert them to internal units. Example: (paper "User" 200 100) gives
                    // a 200 by 100 mm page named User. If either value cannot be read, the custom
                    // size is used. With two or fewer values, Size is left as it was.
                    if (node.ValueCount > 2)
                    {
                        double? a = GetNodeValueAsCoord(node, 2);
                        double? b = GetNodeValueAsCoord(node, 3);
                        if (a.HasValue && b.HasValue)
                        {
                            sheet.Size = new KiCadLib.SCH.PageSize(
                                KiCadLib.SCH.KiInternalUnit.DblFromMm(a.Value),
                                KiCadLib.SCH.KiInternalUnit.DblFromMm(b.Value),
                                paper_name);
                        }
                        else
                        {
                            sheet.Size = KiCadLib.SCH.PageSize.PageSizeCustom;
                        }
                    }
                    break;
                default:
                    sheet.Size = KiCadLib.SCH.PageSize.PageSizeCustom;
                    break;
            }

            // Orientation is applied last, to whichever size was chosen. A null Size is left
            // alone; this can happen when a user paper gives no dimensions and no size was set
            // before.
            if (sheet.Size != null)
            {
                if (portrait)
                    sheet.Size.SetPortrait();
                else
                    sheet.Size.SetLandscape();
            }
        }

        /// <summary>
        /// Loads the title block token information.
        /// </summary>
        /// <param name="node">The title block node.</param>
        /// <param name="sheet">The sheet.</param>
        private void LoadTitleBlock(EDIF.EDIFNode node, KiCadLib.SCH.SchSheet sheet)
        {
            if (sheet == null || node == null)
                return;

            node.CheckName("title_block");
            // Title, date, revision and company are overwritten if repeated, while comments
            // accumulate.
            node.IterateChilds((subNode, child) =>
            {
                if (child.NameIs("title"))
                {
                    sheet.Title = GetNodeValue(child);
                }
                else if (child.NameIs("date"))
                {
                    sheet.Date = GetNodeValue(child);
                }
                else if (child.NameIs("rev"))
                {
                    sheet.Rev = GetNodeValue(child);
                }
                else if (child.NameIs("company"))
                {
                    sheet.Company = GetNodeValue(child);
                }
                else if (child.NameIs("comment"))
                {
                    // The comment text comes from value 2, and value 1 is not read. Comments are
                    // kept in file order, and empty ones are dropped.
                    string comment = GetNodeValue(child, 2);
                    if (!string.IsNullOrEmpty(comment)) sheet.Comment.Add(comment);
                }
                else
                {
                    base.LogWarning($"Unknown child {child} of {node}.");
                }
            });
        }

        /// <summary>
        /// Loads the generator token information.
        /// </summary>
        /// <param name="node">The Generator node.</param>
        /// <param name="sheet">The sheet.</param>
        private void LoadGenerator(EDIF.EDIFNode node, KiCadLib.SCH.SchSheet sheet)
        {
            if (sheet == null || node == null)
                return;

            node.CheckName("generator");
            // Host is filled from the generator only when no host token has set it yet.
            if (String.IsNullOrEmpty(sheet.Host))
                sheet.Host = GetNodeValue(node, 1);
        }

        /// <summary>
        /// Loads the page token information.
        /// </summary>
        /// <param name="node">The page node.</param>
        /// <param name="sheet">The schematic sheet.</param>
        private void LoadPage(EDIF.EDIFNode node, KiCadLib.SCH.SchSheet sheet)
        {
            if (sheet == null || node == null)
                return;

            node.CheckName("page");
            // Each part is read only when present; a present but non-numeric value falls back to
            // 1. Example: (page 2 5) gives sheet 2 with a sheet count of 5.
            if (node.ValueCount > 1) sheet.SheetNumber = GetNodeValueAsInt(node, 1) ?? 1;
            if (node.ValueCount > 2) sheet.SheetCount = GetNodeValueAsInt(node, 2) ?? 1;
        }

        /// <summary>
        /// Loads a wire token.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="sheet">The sheet.</param>
        private void LoadWire(EDIF.EDIFNode node, KiCadLib.SCH.SchSheet sheet)
        {
            if (sheet == null) return;
            node.CheckName("wire", "bus", "polyline");
            KiCadLib.SCH.SchLine line = new KiCadLib.SCH.SchLine();

            // The token name picks the line type; polyline maps to NOTES.
            switch (node.Name)
            {
                case "wire": line.Type = KiCadLib.SCH.SchLine.WireType.WIRE; break;
                case "bus": line.Type = KiCadLib.SCH.SchLine.WireType.BUS; break;
                case "polyline": line.Type = KiCadLib.SCH.SchLine.WireType.NOTES; break;
            }

            node.IterateChilds((subNode, child) =>
            {
                if (child.NameIs("pts"))
                {
                    // A later pts token replaces earlier points rather than adding to them.
                    line.Points = LoadPointList(child);
                }
                else if (child.NameIs("stroke"))
                {
                    line.Stroke = base.LoadStroke(child);
                }
                else if (child.NameIs("uuid"))
                {
                    line.Uuid = this.GetNodeValue(child);
                }
                else
                {
                    base.LogWarning($"Unknown child {child} of {node}.");
                }
            });

            sheet.Items.Add(line);
        }

        /// <summary>
        /// Loads the lib symbols token.
        /// </summary>
        /// <param name="node">The node.</param>
        private void LoadLibSymbols(EDIF.EDIFNode node)
        {
            // Two passes over the children are needed: the first registers every symbol node, and
            // the second builds LibSymbol objects.
            node.CheckName("lib_symbols");

            // Store ExtendsList
            node.IterateChilds((subNode, child) =>
            {
                if (child.NameIs("symbol"))
                {
                    string libname = GetNodeValueOrNull(child, 1);
                    if (!string.IsNullOrEmpty(libname))
                    {
                        string lib, partname;
                        // Entries are keyed by the part name after SplitComponentName separates
                        // the library prefix. The first node seen for a name is kept. This method
                        // never clears ExtendsList, so later duplicates, including ones from other
                        // sheets, do not replace it.
                        StringUtils.SplitComponentName(libname, out lib, out partname);
                        if (!ExtendsList.ContainsKey(partname))
                            ExtendsList[partname] = child;
                    }
                }
            });

            // ExtendsList is complete before this pass starts, so any lookup made while
            // CreateLibSymbol runs can see symbols listed after the current one.
            node.IterateChilds((subNode, child) =>
            {
                if (child.NameIs("symbol"))
                {
                    // Symbols that CreateLibSymbol rejects come back null and are skipped;
                    // accepted ones are added to the document, not to a sheet.
                    KiCadLib.SCH.LibSymbol symbol = this.CreateLibSymbol(child);
                    if (symbol != null)
                    {
                        Document.Symbols.Add(symbol);
                    }
                }
                else
                {
                    base.LogWarning($"Unknown child {child} of {node}.");
                }
            });
        }

        /// <summary>
        /// Fills the fields shared by text and all label kinds. It is called from LoadSchText and
        /// takes the displayed string from the token's first value.
        /// </summary>
        private void LoadTextBase(EDIF.EDIFNode node, KiCadLib.SCH.SchTextBase text)
        {
            if (text == null || node == null) return;
            node.CheckName("text", "label", "global_label", "hierarchical_label");

            text.Value = GetNodeValue(node);

            node.IterateChilds((subNode, child) =>
            {
                if (child.NameIs("at"))
                {
                    this.LoadTextLocation(child, text);
                }
                else if (child.NameIs("effects"))
                {
                    this.LoadTextEffects(child, text);
                }
                else if (child.NameIs("shape"))
                {
                    text.SetShapeFromV6Token(GetNodeValue(child));
                }
                else if (child.NameIs("uuid"))
                {
                    text.Uuid = this.GetNodeValue(child);
                }
                else if (child.NameIs("fields_autoplaced"))
                {
                    text.FieldsAutoplaced = true;
                }
                else if (child.NameIs("property"))
                {
                    // Only properties with more than two values are loaded; shorter ones are
                    // dropped without a warning.
                    if (child.ValueCount > 2)
                    {
                        KiCadLib.SCH.SymField prop = this.LoadProperty(child);
                        if (prop != null)
                        {
                            // Label properties are kept in file order and are not sorted by
                            // number.
                            text.Properties.Add(prop);
                        }
                    }
                }
                else
                {
                    this.LogWarning($"Unknown child {child} of {node}.");
                }
            });
        }
    }
}
