/*
 * Reports device sheets whose name resolves to more than one schematic file across the configured
 * device sheet folders. Visit(CompiledData) must run before Visit(ProjectData), because the latter
 * reads the cached compiled data's project options and compilation settings to build the folder
 * list and document options. Each device-type sheet symbol then has every schematic name it lists
 * looked up. A name with at least two hits records the symbol under the first hit's file name.
 * Finish emits one violation per file name, carrying all symbols collected for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Documents;
using Rt_Schematic;
using RT_Workspace;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Data.Project.Interfaces;
using Melnotro.Sch.Data.Project.Project;

namespace Melnotro.Sch.Validation.Checks.Documents;

public class AmbiguousDeviceSheetCheck : SchematicViolationCheck
{
    /// <summary>
    /// Keyed case-insensitively by file name, so symbols whose ambiguous files differ only in
    /// letter case share one entry and one violation.
    /// </summary>
    private readonly Dictionary<string, List<SheetSymbol>> ambiguousDeviceSheetToSheetSymbols = new(StringComparer.OrdinalIgnoreCase);

    private CompiledData compiledData;

    private IReadOnlyList<SheetFolderInfo> deviceSheetsPaths;

    private IReadOnlyCollection<IDocumentOptions> documentOptions;

    public AmbiguousDeviceSheetCheck()
        : base(TErrorKind.AmbiguousDeviceSheet)
    {
    }

    public override void Visit(CompiledData compiledData)
    {
        this.compiledData = compiledData;
    }

    public override void Visit(ProjectData project)
    {
        ProjectOptions projectOptions = compiledData.ProjectOptions;
        // The concatenation keeps project-level folders ahead of the compilation-setting folders.
        deviceSheetsPaths = projectOptions.DeviceSheetsFolders.Concat(compiledData.CompilationSettings.GetDeviceSheetsFolders()).ToList();
        documentOptions = projectOptions.DocumentsOptions.GetAll();
    }

    public override void Visit(SheetSymbol sheetSymbol)
    {
        if (!sheetSymbol.GetSymbolType().Equals(TSheetSymbolType.eSheetSymbol_Device))
        {
            return;
        }

        IEnumerable<string> symbolSchematicNames = sheetSymbol.GetSymbolSchematicNames();
        foreach (var sheetName in symbolSchematicNames)
        {
            // Take(2) stops after two matches, since only the unique-versus-ambiguous distinction
            // matters; further paths are never needed.
            List<string> twoFoundPaths = ProjectUtils.FindLinkedSheetDetails(sheetName, deviceSheetsPaths, documentOptions).Select(deviceDetails => deviceDetails.schFilePath).Take(2).ToList();
            // Zero hits (sheet not found) and exactly one hit (unique sheet) are both outside this
            // check.
            if (twoFoundPaths.Count != 2)
            {
                continue;
            }

            string fileName = PathHelper.GetFileName(twoFoundPaths[0]);

            if (!ambiguousDeviceSheetToSheetSymbols.TryGetValue(fileName, out var symbols))
            {
                ambiguousDeviceSheetToSheetSymbols.Add(fileName, symbols = new List<SheetSymbol>());
            }
            // A symbol naming two different ambiguous sheets is added under both file-name keys.
            symbols.Add(sheetSymbol);
        }
    }

    public override void Finish()
    {
        foreach (var deviceSheetToSymbols in ambiguousDeviceSheetToSheetSymbols)
        {
            AddViolation(new AmbiguousDeviceSheet(TErrorKind.AmbiguousDeviceSheet, deviceSheetToSymbols.Key, deviceSheetToSymbols.Value), NoErcsCollectiveInfo.Empty);
        }
    }
}
