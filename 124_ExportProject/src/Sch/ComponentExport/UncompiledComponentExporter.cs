/*
 * Exports parts by iterating a schematic document's component objects directly. Each component
 * gets a fresh property list and parameter-id set, which are passed into the shared
 * ComponentExporter helpers.
 */
using System;
using System.Collections.Generic;
using EDP;
using ExportProject.Sch.Dto;
using ExportProject.Utils;
using SCH;

namespace ExportProject.Sch.ComponentExport;

public class UncompiledComponentExporter : IComponentExportStrategy
{
    private readonly DesignReviewFontManager fontManager;
    private readonly Func<int> nextRenderOrder;

    public UncompiledComponentExporter(DesignReviewFontManager fontManager, Func<int> nextRenderOrder)
    {
        this.fontManager = fontManager;
        this.nextRenderOrder = nextRenderOrder;
    }

    List<Part> IComponentExportStrategy.ExportParts(ISch_Document sch_Document, IDocument document)
    {
        List<Part> parts = new();
        ISch_Iterator schIterator = sch_Document.SchIterator_Create();

        TObjectSet objectSet = new TObjectSet
        {
            TObjectId.eSchComponent,
        };

        schIterator.AddFilter_ObjectSet(objectSet);

        ISch_BasicContainer schBasicContainer = schIterator.FirstSchObject();
        while (schBasicContainer != null)
        {
            ISch_Component schComponent = schBasicContainer as ISch_Component;

            // New collections per component keep one component's properties and parameter ids from
            // leaking into the next.
            List<Property> properties = new List<Property>();
            HashSet<string> parameterUniqueIds = new HashSet<string>();

            // This must precede CreatePart, which reads both collections filled here.
            ComponentExporter.ExportComponentProperties(schComponent, properties, parameterUniqueIds);
            Part part = ComponentExporter.CreatePart(schComponent, parameterUniqueIds, properties, fontManager, nextRenderOrder);
            parts.Add(part);

            schBasicContainer = schIterator.NextSchObject();
        }

        // The iterator is destroyed only after the loop has stopped using it.
        sch_Document.SchIterator_Destroy(ref schIterator);

        return parts;
    }
}
