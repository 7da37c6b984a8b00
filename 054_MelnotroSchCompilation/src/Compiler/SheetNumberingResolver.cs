using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Compilation.Compiler
{
    /// <summary>
    /// Works out the automatic sheet numbers of a project: the top sheet is 1, then the sheets
    /// below it in hierarchy order (each sheet once, where it is first reached), then the sheets
    /// outside the main hierarchy in the project's document order. Sheets whose number cannot be
    /// written (device sheets that may not be edited) get no number and are not counted.
    /// </summary>
    public class SheetNumberingResolver : ISheetNumberingResolver
    {
        private readonly Dictionary<Layer2Id, int> sheetNumbers = new Dictionary<Layer2Id, int>();

        private SheetNumberingResolver()
        {
        }

        public static ISheetNumberingResolver CollectSheetNumbers(ProjectDocumentsOrder documentsOrder,
            IReadOnlyDictionary<Layer2Id, string> schematicIdToFilePath, IReadOnlyDictionary<Layer2Id, SchematicEntry> schematicEntries,
            Layer2Id topSchematicId, IEnumerable<Layer2Id> noMainPathSchematicsIds, Func<Layer2Id, bool> sheetNumberCanBeUpdated)
        {
            var resolver = new SheetNumberingResolver();
            var visited = new HashSet<Layer2Id>();

            void Visit(Layer2Id schematicId)
            {
                if (!visited.Add(schematicId))
                {
                    return;
                }

                resolver.Number(schematicId, sheetNumberCanBeUpdated);
                if (schematicEntries.TryGetValue(schematicId, out var entry))
                {
                    foreach (var childInfo in entry.GetChildSchematicsInfos())
                    {
                        Visit(childInfo.ChildSchematicId);
                    }
                }
            }

            if (!topSchematicId.Equals(Layer2Id.Empty))
            {
                Visit(topSchematicId);
            }

            int Position(Layer2Id schematicId)
            {
                return schematicIdToFilePath.TryGetValue(schematicId, out var path) && documentsOrder.PositionsMap.TryGetValue(path, out var position)
                    ? position
                    : int.MaxValue;
            }

            foreach (var schematicId in (noMainPathSchematicsIds ?? Enumerable.Empty<Layer2Id>()).OrderBy(Position))
            {
                Visit(schematicId);
            }

            return resolver;
        }

        public Dictionary<Layer2Id, int> GetSheetNumbering() => sheetNumbers;

        public int GetTotalSheetsNumber() => sheetNumbers.Count;

        private void Number(Layer2Id schematicId, Func<Layer2Id, bool> sheetNumberCanBeUpdated)
        {
            if (sheetNumberCanBeUpdated == null || sheetNumberCanBeUpdated(schematicId))
            {
                sheetNumbers.Add(schematicId, sheetNumbers.Count + 1);
            }
        }
    }
}
