/*
 * Builds the export model of one schematic sheet. Parts come from a ComponentExporter. One
 * iterator pass over sheet symbols, ports, cross-sheet connectors, power objects, harness
 * connectors and net labels then fills the sheet-symbol and wiring-object lists. Sheet symbols and
 * harness connectors open their own child iterators for their entries. The render-order counter
 * lives in this instance and is handed out as a delegate, so reusing one exporter for several
 * sheets keeps numbering upward instead of restarting at zero.
 */
using System.Collections.Generic;
using System.Linq;
using ExportProject.Sch.ComponentExport;
using ExportProject.Sch.Dto;
using ExportProject.Sch.Dto.DrawingObjects;
using ExportProject.Sch.Dto.WiringObjects;
using ExportProject.Sch.WorkspaceManager;
using ExportProject.Utils;

namespace ExportProject.Sch;

/// <summary>
/// Exports one schematic sheet: its parts, sheet symbols and wiring objects. Render orders run on
/// across all sheets of one export.
/// </summary>
public class SchematicExporter
{
    /// <summary>
    /// Wraps the host font manager once, so every label on every sheet resolves its font through
    /// the same wrapper.
    /// </summary>
    private readonly DesignReviewFontManager fontManager;
    /// <summary>
    /// Next render order to hand out. It starts at 0, only grows, and is shared by every sheet
    /// exported through this instance.
    /// </summary>
    private int renderOrder;

    public SchematicExporter(ISch_FontManager fontManager)
    {
        this.fontManager = new DesignReviewFontManager(fontManager);
    }

    public int NextRenderOrder()
    {
        // Post-increment returns the current value and then advances it: the first call yields 0,
        // the second yields 1.
        return renderOrder++;
    }

    public SchematicDocument ExportSchematic(IDocument document, ISch_Document schDocument, bool projectCompiled)
    {
        var result = new SchematicDocument();
        // The component exporter gets the NextRenderOrder method itself, not a value, so parts
        // take their orders from this counter. The compiled data model is built only when the
        // project is compiled; otherwise null is passed.
        var componentExporter = new ComponentExporter(fontManager, NextRenderOrder, projectCompiled ? new DocumentDataModel(document) : null, projectCompiled);
        result.Parts = componentExporter.ExportParts(schDocument, document);

        // Keyed by label text and local to this call, so labels with equal text merge into one Net
        // on this sheet only. The same text on another sheet gives a separate Net.
        var nets = new Dictionary<string, Net>();
        ISch_Iterator iterator = schDocument.SchIterator_Create();
        iterator.AddFilter_ObjectSet(new TObjectSet
        {
            TObjectId.eSchSheetSymbol, TObjectId.eSchPort, TObjectId.eSchCrossSheetConnector, TObjectId.eSchPowerObject,
            TObjectId.eSchHarnessConnector, TObjectId.eSchNetLabel,
        });
        for (ISch_BasicContainer schObject = iterator.FirstSchObject(); schObject != null; schObject = iterator.NextSchObject())
        {
            // Cases are tried in order, and the first matching type wins.
            switch (schObject)
            {
                case ISch_SheetSymbol sheetSymbol:
                    result.SheetSymbols.Add(ExportSheetSymbol(sheetSymbol));
                    break;
                case ISch_Port port:
                    result.WiringObjects.Add(new Port
                    {
                        Id = IdUtils.GenerateId(),
                        BoundingBox = SchematicGraphicalObjectExporter.BoundingBoxGraphic(port),
                        NetName = new Property { Name = "Net", Value = port.GetState_Name() }
                    });
                    break;
                // A cross-sheet connector is a kind of power object, so it is tested first.
                case ISch_CrossSheetConnector connector:
                    result.WiringObjects.Add(new CrossSheetConnector { Id = IdUtils.GenerateId(), NetName = SchematicGraphicalObjectExporter.LabelGraphics(fontManager, connector) });
                    break;
                case ISch_PowerObject power:
                    result.WiringObjects.Add(new PowerObject { Id = IdUtils.GenerateId(), NetName = SchematicGraphicalObjectExporter.LabelGraphics(fontManager, power) });
                    break;
                case ISch_HarnessConnector harness:
                    result.WiringObjects.Add(ExportHarnessConnector(harness));
                    break;
                case ISch_NetLabel label:
                    TextGraphic text = SchematicGraphicalObjectExporter.LabelGraphics(fontManager, label);
                    // The first label with a given text creates the Net and adds it to the wiring
                    // objects; later labels only append their graphic. Example: two "CLK" labels
                    // give one Net with two NetLabels. Any "[" marks a bus, as in "D[0..7]".
                    if (!nets.TryGetValue(text.Text, out Net net))
                    {
                        nets[text.Text] = net = new Net { Id = IdUtils.GenerateId(), Name = text.Text, IsBus = text.Text.Contains("[") };
                        result.WiringObjects.Add(net);
                    }
                    net.NetLabels.Add(text);
                    break;
            }
        }
        schDocument.SchIterator_Destroy(ref iterator);
        return result;
    }

    private SheetSymbol ExportSheetSymbol(ISch_SheetSymbol sheetSymbol)
    {
        // Name and file name go through LabelGraphics, so each is null when the symbol has no such
        // label.
        var result = new SheetSymbol
        {
            Id = IdUtils.GenerateId(),
            BoundingBox = SchematicGraphicalObjectExporter.BoundingBoxGraphic(sheetSymbol),
            Name = SchematicGraphicalObjectExporter.LabelGraphics(fontManager, sheetSymbol.GetState_SchSheetName()),
            FileName = SchematicGraphicalObjectExporter.LabelGraphics(fontManager, sheetSymbol.GetState_SchSheetFileName())
        };
        ISch_Iterator iterator = sheetSymbol.SchIterator_Create();
        // The filter admits sheet entries only, which is what makes the cast inside the loop hold.
        iterator.AddFilter_ObjectSet(new TObjectSet { TObjectId.eSchSheetEntry });
        for (ISch_BasicContainer child = iterator.FirstSchObject(); child != null; child = iterator.NextSchObject())
        {
            var entry = (ISch_SheetEntry)child;
            result.SheetEntries.Add(new SheetEntry
            {
                Id = IdUtils.GenerateId(),
                Name = entry.GetState_Name(),
                Label = new TextGraphic { Kind = "SheetEntry", Text = entry.GetState_Name(), BoundingBox = SchematicGraphicalObjectExporter.BoundingBoxGraphic(entry) }
            });
        }
        sheetSymbol.SchIterator_Destroy(ref iterator);
        return result;
    }

    private HarnessConnector ExportHarnessConnector(ISch_HarnessConnector harness)
    {
        var result = new HarnessConnector
        {
            Id = IdUtils.GenerateId(),
            IdentifierString = harness.GetState_IdentifierString(),
            BoundingBox = SchematicGraphicalObjectExporter.BoundingBoxGraphic(harness),
            ConnectorType = new TextGraphic { Kind = "HarnessConnectorType", Text = harness.GetState_HarnessType() }
        };
        ISch_Iterator iterator = harness.SchIterator_Create();
        iterator.AddFilter_ObjectSet(new TObjectSet { TObjectId.eSchHarnessEntry });
        for (ISch_BasicContainer child = iterator.FirstSchObject(); child != null; child = iterator.NextSchObject())
        {
            var entry = (ISch_HarnessEntry)child;
            result.HarnessEntries.Add(new TextGraphic { Kind = "HarnessEntry", Text = entry.GetState_Name(), BoundingBox = SchematicGraphicalObjectExporter.BoundingBoxGraphic(entry) });
        }
        harness.SchIterator_Destroy(ref iterator);
        return result;
    }
}
