/*
 * Builds a text file that lists a project's sheet hierarchy as one record per line, each record
 * being key=value entries joined by '|'. The static Write creates a writer, which rejects "Free
 * Documents" project paths, and then runs the private Write. That method emits a top-level
 * document record, walks the child sheets breadth-first from the top schematic to emit a sheet
 * symbol record for each reachable symbol, and finally appends no-main-path document records
 * sorted by file name. The Append helpers all write into one StringBuilder that only the private
 * Write creates, so they must not run before it.
 */
namespace Melnotro.Sch.SignalCreator.ProjectUtils
{
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using System.Text;
   using Melnotro.Sch.Base.Utils;
   using Melnotro.Sch.Core.Design;
   using Melnotro.Sch.Core.Interfaces;
   using Melnotro.Sch.Core.Model;
   using Melnotro.Sch.Interfaces.Objects;
   using Melnotro.Sch.Layer2Base.Design;
   using Melnotro.Sch.SignalCreator.Project;
   using Rt_Schematic;

    public class ProjectStructureWriter
    {
        private readonly ProjectStructure projectStructure;
        private readonly ISchematicsCollection schematics;
        private readonly string projectStructureFilePath;

        /// <summary>
        /// Null until the private Write starts; every record and entry is appended here, and the
        /// file is written from it only once all records are built.
        /// </summary>
        private StringBuilder stringBuilder;

        /// <summary>
        /// Key texts exactly as they appear in the output; note that the three GUID keys are
        /// written in upper case ("RevisionGUID" and so on).
        /// </summary>
        private static class ProjectStructureFields
        {
            public const string Record = "Record";
            public const string SourceDocument = "SourceDocument";
            public const string Designator = "Designator";
            public const string SchDesignator = "SchDesignator";
            public const string FileName = "FileName";
            public const string SheetNumber = "SheetNumber";
            public const string SymbolType = "SymbolType";
            public const string RawFileName = "RawFileName";
            public const string DesignItemId = "DesignItemId";
            public const string SourceLibraryName = "SourceLibraryName";
            public const string ObjectKind = "ObjectKind";
            public const string RevisionGuid = "RevisionGUID";
            public const string ItemGuid = "ItemGUID";
            public const string VaultGuid = "VaultGUID";
        }

        /// <summary>
        /// Values written under the Record key, one per kind of line.
        /// </summary>
        private static class ProjectStructureRecords
        {
            public const string TopLevelDocument = "TopLevelDocument";
            public const string SheetSymbol = "SheetSymbol";
            public const string NoMainPathDocument = "NoMainPathDocument";
        }

        /// <summary>
        /// The output path is the project path with "Structure" appended, e.g. "Demo.prj" becomes
        /// "Demo.prjStructure".
        /// </summary>
        private ProjectStructureWriter(ProjectStructure projectStructure, ISchematicsCollection schematics, string projectFilePath)
        {
            this.projectStructure = projectStructure;
            this.schematics = schematics;

            if (PathHelper.IsFreeDocumentsProject(projectFilePath))
            {
                throw new ArgumentException($"{nameof(ProjectStructureWriter)} can't be created for \"Free Documents\" project.");
            }

            this.projectStructureFilePath = $"{projectFilePath}Structure";
        }

        /// <summary>
        /// Each call builds a new writer and a new StringBuilder, so no state carries over between
        /// calls.
        /// </summary>
        public static void Write(ProjectStructure projectStructure, ISchematicsCollection schematics, string projectFilePath)
        {
            var projectStructureWriter = new ProjectStructureWriter(projectStructure, schematics, projectFilePath);

            projectStructureWriter.Write();
        }

        private void Write()
        {
            var topSchematic = this.schematics.Get(this.projectStructure.TopSchematicId);
            // Without a top schematic nothing is built and no file is written.
            if (topSchematic is null)
            {
                return;
            }

            this.stringBuilder = new StringBuilder();

            // Write the top level document record first
            this.AppendTopLevelDocumentRecord(topSchematic);

            // Now traverse the hierarchy of sheets to write the structure
            var schematicQueue = new Queue<SchematicData>();
            // Breadth-first walk: parents are taken in the order they were enqueued, so records
            // follow hierarchy levels starting from the top sheet.
            schematicQueue.Enqueue(topSchematic);

            // Seeded with the top sheet so it is never enqueued again. A child reached from
            // several parents is enqueued once, but it still gets a record for every sheet symbol
            // that points to it, because the record code below does not depend on this check.
            var parsedSchematicIds = new HashSet<Layer2Id> { topSchematic.Id };
            while (schematicQueue.Count != 0)
            {
                var parentSchematic = schematicQueue.Dequeue();

                // Recreated for each parent, so duplicate symbol ids are skipped only within one
                // parent sheet.
                var parsedParentSheetSymbolIds = new HashSet<Layer2Id>();
                foreach (var childSchematicInfo in this.projectStructure.GetSchematicChildSchematicsInfos(parentSchematic.Id, true))
                {
                    var childSchematicId = childSchematicInfo.ChildSchematicId;
                    var childSchematic = this.schematics.Get(childSchematicId);
                    // A missing child sheet is neither enqueued nor recorded.
                    if (childSchematic is null)
                    {
                        continue;
                    }

                    if (parsedSchematicIds.Add(childSchematicId))
                    {
                        // Prevent infinite recursion if some non-pure-hierarchical project configurations are used
                        schematicQueue.Enqueue(childSchematic);
                    }

                    var parentSheetSymbolId = childSchematicInfo.ParentSheetSymbolId;
                    if (!parsedParentSheetSymbolIds.Add(parentSheetSymbolId))
                    {
                        // State machine blocks (pseudosheets) consist of multiple sheet symbols sharing one Designator property
                        // Only one pin from each multiple sheet symbol is rendered in a schematic
                        continue;
                    }

                    var sheetSymbol = parentSchematic.GetObject<SheetSymbol>(parentSheetSymbolId);
                    // The child has already been enqueued at this point, so its own children are
                    // still visited even when this symbol yields no record.
                    if (sheetSymbol is null)
                    {
                        continue;
                    }

                    string sheetNumber;
                    // A multi-sheet symbol gets one sheet number per referenced sheet; for any
                    // other symbol the child's own number is used.
                    if (sheetSymbol.IsMultiSheetSymbol())
                    {
                        sheetNumber = this.GetSheetNumberFromMultiSheetSymbol(sheetSymbol);
                    }
                    else
                    {
                        // Device sheets get an empty number, which AppendEntry writes as a single
                        // space.
                        sheetNumber = childSchematic.IsDeviceSheet ? string.Empty : childSchematic.GetSheetNumber();
                    }

                    // Index 0 holds the FileName value and index 1 the RawFileName value.
                    var fileNameAndRawFileName = GetFileNameAndRawFileNameFromSheetSymbol(sheetSymbol, childSchematic);
                    var parentFileName = parentSchematic.GetFileName();
                    // A repeat sheet symbol yields one record per expanded designator; N names
                    // give N records that differ only in Designator, while SchDesignator keeps the
                    // unexpanded designator.
                    if (childSchematicInfo.ComesFromRepeatSheetSymbol)
                    {
                        var expandedDesignators = RepeatsNames.Create(sheetSymbol.GetDesignator()).GetNames();
                        foreach (var expandedDesignator in expandedDesignators)
                        {
                            this.AppendSheetSymbolRecord(sheetSymbol, parentFileName, expandedDesignator, fileNameAndRawFileName[0],
                                sheetNumber, fileNameAndRawFileName[1]);
                        }
                    }
                    else
                    {
                        // Without repeats, Designator and SchDesignator hold the same text.
                        this.AppendSheetSymbolRecord(sheetSymbol, parentFileName, sheetSymbol.GetDesignator(), fileNameAndRawFileName[0], sheetNumber, fileNameAndRawFileName[1]);
                    }
                }
            }

            var topSchematicFileName = topSchematic.GetFileName();
            // Each no-main-path sheet is sorted by file name with the alphanumeric comparer and
            // recorded with the top sheet's file name as its SourceDocument.
            var noMainPathSchematics = this.projectStructure.GetNoMainPathSchematics(this.schematics).OrderBy(schematic => schematic.GetFileName(), AlphaNumericComparatorFast.Instance);
            foreach (var noMainPathSchematic in noMainPathSchematics)
            {
                this.AppendNoMainPathDocumentRecord(noMainPathSchematic, topSchematicFileName);
            }

            FileHelper.WriteFileSafe(this.projectStructureFilePath, this.stringBuilder.ToString());
        }

        /// <summary>
        /// Keeps one slot per referenced sheet name so that positions line up. For example, three
        /// names whose second one is missing or a device sheet give "1;;3" when the other two
        /// sheets are numbered 1 and 3.
        /// </summary>
        private string GetSheetNumberFromMultiSheetSymbol(SheetSymbol multiSheetSymbol)
        {
            var schematicTitles = multiSheetSymbol.GetSymbolSchematicNames();
            var sheetNumbers = new string[schematicTitles.Count];
            for (var i = 0; i < schematicTitles.Count; i++)
            {
                var schematic = this.schematics.Get(schematicTitles[i]);
                if (schematic is null || schematic.IsDeviceSheet)
                {
                    sheetNumbers[i] = string.Empty;
                    continue;
                }

                sheetNumbers[i] = schematic.GetSheetNumber();
            }

            return string.Join(";", sheetNumbers);
        }

        /// <summary>
        /// Multi-sheet symbols use the raw symbol file name for both values, and non-standard
        /// symbol types pair the child's file name with the raw symbol name. Standard symbols use
        /// the child's file name for both.
        /// </summary>
        private string[] GetFileNameAndRawFileNameFromSheetSymbol(SheetSymbol sheetSymbol, SchematicData childSchematic)
        {
            var results = new string[2];
            if (sheetSymbol.IsMultiSheetSymbol())
            {
                results[0] = results[1] = sheetSymbol.GetSymbolSchematicFileNameRaw();
            }
            else if (sheetSymbol.GetSymbolType() != TSheetSymbolType.eStandard)
            {
                results[0] = childSchematic.GetFileName();
                results[1] = sheetSymbol.GetSymbolSchematicFileNameRaw();
            }
            else
            {
                results[0] = results[1] = childSchematic.GetFileName();
            }

            return results;
        }

        /// <summary>
        /// Three entries; SheetNumber closes the line.
        /// </summary>
        private void AppendTopLevelDocumentRecord(SchematicData topSchematic)
        {
            this.AppendEntry(ProjectStructureFields.Record, ProjectStructureRecords.TopLevelDocument);
            this.AppendEntry(ProjectStructureFields.FileName, topSchematic.GetFileName());
            this.AppendEntry(ProjectStructureFields.SheetNumber, topSchematic.GetSheetNumber(), true);
        }

        /// <summary>
        /// Writes fourteen entries in a fixed order, with VaultGUID closing the line. ObjectKind is
        /// always the document kind, whatever the symbol is.
        /// </summary>
        private void AppendSheetSymbolRecord(SheetSymbol sheetSymbol, string sourceDocument, string designator, string fileName, string sheetNumber, string rawFileName)
        {
            var sheetSymbolData = sheetSymbol.SchData;

            this.AppendEntry(ProjectStructureFields.Record, ProjectStructureRecords.SheetSymbol);
            this.AppendEntry(ProjectStructureFields.SourceDocument, sourceDocument);
            this.AppendEntry(ProjectStructureFields.Designator, designator);
            this.AppendEntry(ProjectStructureFields.SchDesignator, sheetSymbol.GetDesignator());
            this.AppendEntry(ProjectStructureFields.FileName, fileName);
            this.AppendEntry(ProjectStructureFields.SheetNumber, sheetNumber);
            // The symbol type enum indexes a string table to get the text that is written.
            this.AppendEntry(ProjectStructureFields.SymbolType, Consts.cSheetSymbolTypeStrings[sheetSymbol.GetSymbolType()]);
            this.AppendEntry(ProjectStructureFields.RawFileName, rawFileName);
            this.AppendEntry(ProjectStructureFields.DesignItemId, sheetSymbolData.GetDesignItemId());
            this.AppendEntry(ProjectStructureFields.SourceLibraryName, sheetSymbolData.GetSourceLibraryName());
            this.AppendEntry(ProjectStructureFields.ObjectKind, BasicTypes.GetWorkspaceObjectIdEnumAsString(RT_Workspace.TWorkspaceObjectId.cTWorkspaceObject_Document));
            this.AppendEntry(ProjectStructureFields.RevisionGuid, sheetSymbol.GetRevisionGuid());
            this.AppendEntry(ProjectStructureFields.ItemGuid, sheetSymbolData.GetItemGUID());
            this.AppendEntry(ProjectStructureFields.VaultGuid, sheetSymbolData.GetVaultGUID(), true);
        }

        /// <summary>
        /// Four entries; SourceDocument is the top sheet's file name that the caller passes in.
        /// </summary>
        private void AppendNoMainPathDocumentRecord(SchematicData noMainPathSchematic, string sourceDocument)
        {
            this.AppendEntry(ProjectStructureFields.Record, ProjectStructureRecords.NoMainPathDocument);
            this.AppendEntry(ProjectStructureFields.SourceDocument, sourceDocument);
            this.AppendEntry(ProjectStructureFields.FileName, noMainPathSchematic.GetFileName());
            this.AppendEntry(ProjectStructureFields.SheetNumber, noMainPathSchematic.GetSheetNumber(), true);
        }

        private void AppendEntry(string key, string value, bool isRecordLastEntry = false)
        {
            // A null or empty value becomes a single space so that no entry is left without text,
            // e.g. an empty sheet number is written as "SheetNumber= |".
            if (string.IsNullOrEmpty(value))
            {
                value = " ";
            }

            this.stringBuilder.Append(key);
            this.stringBuilder.Append('=');
            this.stringBuilder.Append(value);
            // Only the last entry of a record ends the line; the others end with '|'. For example,
            // "Record=TopLevelDocument|FileName=Top.sch|SheetNumber=1" is followed by a newline.
            if (isRecordLastEntry)
            {
                this.stringBuilder.AppendLine();
            }
            else
            {
                this.stringBuilder.Append('|');
            }
        }

    }


}
