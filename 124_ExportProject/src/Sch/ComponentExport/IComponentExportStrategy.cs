/*
 * Contract for turning a schematic sheet and its document into its list of parts.
 */
using System.Collections.Generic;
using ExportProject.Sch.Dto;

namespace ExportProject.Sch.ComponentExport;

public interface IComponentExportStrategy
{
    List<Part> ExportParts(ISch_Document sch_Document, IDocument document);
}
