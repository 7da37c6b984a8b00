/*
 * Wraps the sheet exporter. It first builds the parts from the sheet, then looks up each part in
 * the compiled data model by its unique id and overwrites its physical designator and matching
 * property values. The inner exporter receives the font manager and render-order function exactly
 * as given.
 */
using System;
using System.Collections.Generic;
using ExportProject.Sch.Dto;
using ExportProject.Sch.WorkspaceManager;

namespace ExportProject.Sch.ComponentExport;

/// <summary>
/// Exports the sheet's components as the uncompiled strategy does, then takes each part's
/// designator and properties from the compiled project, where annotation has set them.
/// </summary>
public class CompiledComponentExporter : IComponentExportStrategy
{
    private readonly IUnifiedDataModel dataModel;
    private readonly IComponentExportStrategy sheetExporter;

    public CompiledComponentExporter(IUnifiedDataModel dataModel, DesignReviewFontManager fontManager, Func<int> nextRenderOrder)
    {
        this.dataModel = dataModel;
        sheetExporter = new UncompiledComponentExporter(fontManager, nextRenderOrder);
    }

    List<Part> IComponentExportStrategy.ExportParts(ISch_Document sch_Document, IDocument document)
    {
        List<Part> parts = sheetExporter.ExportParts(sch_Document, document);
        foreach (Part part in parts)
        {
            string designator = dataModel.PhysicalDesignator(part.UniqueId);
            // A null or empty compiled designator keeps whatever the sheet export set.
            if (!string.IsNullOrEmpty(designator))
            {
                part.PhysicalDesignator = designator;
            }
            foreach (var parameter in dataModel.Parameters(part.UniqueId))
            {
                // Only properties the part already has are updated. A compiled parameter with no
                // property of exactly the same name, compared case-sensitively, is ignored, and no
                // property is added.
                Property property = part.Properties.Find(p => p.Name.Equals(parameter.Key));
                if (property != null) property.Value = parameter.Value;
            }
        }
        return parts;
    }
}
