/*
 * Reports repeat sheet symbols that feed the same child schematic and expand to overlapping
 * indexes under the same repeat name. Visit runs only in hierarchical scopes and picks schematic
 * entries with at least two distinct parent repeat sheet symbols. It collects those symbols in
 * first-seen order and parses each designator into a name and index values. Symbols sharing a
 * name, ignoring case, are merged into one map from index to symbol positions, and
 * CheckForDuplicatedIndexes reports indexes held by more than one position. A list of reported
 * symbol sets is kept for the life of the check, so the same set is not reported again from
 * another schematic entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Collections;
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Components;

namespace Melnotro.Sch.Validation.Checks.Components
{
    public class SheetSymbolsWithDuplicatedIndexesCheck : SchematicViolationCheck
    {
        /// <summary>
        /// Created on first use and never cleared, so it spans every Visit call made on this
        /// instance.
        /// </summary>
        private List<SheetSymbolsIdsGroup> reportedSheetSymbolsIdsGroups;

        public SheetSymbolsWithDuplicatedIndexesCheck()
            : base(RT_Workspace.TErrorKind.eDuplicateIndexInMultipleElements)
        {

        }

        public override void Visit(CompiledData compiledData)
        {
            if (!compiledData.HierarchyMode.IsOneOfHierarchicalScopes())
                return;

            var schEntriesWithMultipleParentRepeatSheetSymbols = compiledData.ProjectStructure.SchematicEntries.Values
                                .Where(schEntry => IsChildOfMoreThanOneRepeatSheetSymbol(schEntry));

            foreach (var schematicEntry in schEntriesWithMultipleParentRepeatSheetSymbols)
            {
                var repeatSheetSymbols = GetParentRepeatSheetSymbols(schematicEntry, compiledData.Project.Schematics);
                var repeatNames = GetRepeatsNamesFromRepeatSheetSymbols(repeatSheetSymbols);

                var alreadyCheckedRepeatNames = new List<string>();
                // The outer loop stops before the last symbol. That symbol is only ever read as j,
                // grouped under an earlier symbol with the same name.
                for (int i = 0; i < repeatNames.Count - 1; i++)
                {
                    var currentRepeatName = repeatNames[i].Designator;
                    // Each name is grouped once, at its first position; later symbols with that
                    // name are folded in by the inner loop.
                    if (alreadyCheckedRepeatNames.Contains(currentRepeatName, StringComparer.OrdinalIgnoreCase))
                        continue;

                    alreadyCheckedRepeatNames.Add(currentRepeatName);

                    // Values are positions in repeatSheetSymbols, so CheckForDuplicatedIndexes can
                    // map them back to symbols. Example: position 0 yields CH with indexes 1, 2, 3
                    // and position 2 yields ch with 3, 4. The map becomes 1: [0], 2: [0], 3: [0,
                    // 2], 4: [2], and only index 3 is listed under two positions.
                    var indexToOccurrencesMap = new MultiMapFast<int, int>();
                    repeatNames[i].GetValues().ForEach(index => indexToOccurrencesMap.Add(index, i));

                    for (int j = i + 1; j < repeatNames.Count; j++)
                    {
                        var nextRepeatName = repeatNames[j].Designator;
                        if (currentRepeatName.Equals(nextRepeatName, StringComparison.OrdinalIgnoreCase))
                        {
                            repeatNames[j].GetValues().ForEach(index => indexToOccurrencesMap.Add(index, j));
                        }
                    }

                    CheckForDuplicatedIndexes(currentRepeatName, indexToOccurrencesMap, repeatSheetSymbols, compiledData.Project);
                }
            }
        }
        /// <summary>
        /// Returns true as soon as a repeat-derived parent info names a sheet symbol id that
        /// differs from the first one seen. Zero such infos, a single one, or several that repeat
        /// the same id give false.
        /// </summary>
        private static bool IsChildOfMoreThanOneRepeatSheetSymbol(SchematicEntry schematicEntry)
        {
            Layer2Id? parentSheetSymbolId = null;
            var repeatSchematicsInfos = schematicEntry.GetParentSchematicsInfos()
                                                            .Where(schInfo => schInfo.ComesFromRepeatSheetSymbol);
            foreach (var schematicEntryInfo in repeatSchematicsInfos)
            {
                if (!parentSheetSymbolId.HasValue)
                {
                    parentSheetSymbolId = schematicEntryInfo.ParentSheetSymbolId;
                    continue;
                }

                if (parentSheetSymbolId.Value != schematicEntryInfo.ParentSheetSymbolId)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Resolves each distinct parent repeat sheet symbol once, in the order its id first
        /// appears, so list positions stay stable for the index map built in Visit.
        /// </summary>
        private static IReadOnlyList<SheetSymbol> GetParentRepeatSheetSymbols(SchematicEntry schematicEntry, ISchematicsCollection schematics)
        {
            var repeatSheetSymbols = new List<SheetSymbol>();
            var alreadyProcessedParentSheetSymbolIds = new List<Layer2Id>();

            var repeatSchematicsInfos = schematicEntry.GetParentSchematicsInfos()
                                                            .Where(schInfo => schInfo.ComesFromRepeatSheetSymbol);
            foreach (var schematicEntryInfo in repeatSchematicsInfos)
            {
                var parentsSheetSymbolId = schematicEntryInfo.ParentSheetSymbolId;
                if (alreadyProcessedParentSheetSymbolIds.Contains(parentsSheetSymbolId))
                    continue;

                var repeatSheetSymbol = schematics.Get(schematicEntryInfo.ParentSchematicId).GetObject<SheetSymbol>(parentsSheetSymbolId);
                repeatSheetSymbols.Add(repeatSheetSymbol);

                alreadyProcessedParentSheetSymbolIds.Add(parentsSheetSymbolId);
            }

            return repeatSheetSymbols;
        }

        /// <summary>
        /// One RepeatsNames per symbol, at the same position the symbol has in the input list.
        /// </summary>
        private static IReadOnlyList<RepeatsNames> GetRepeatsNamesFromRepeatSheetSymbols(IEnumerable<SheetSymbol> repeatSheetSymbols)
        {
            var repeatNames = new List<RepeatsNames>();
            foreach (var repeatSheetSymbol in repeatSheetSymbols)
            {
                repeatNames.Add(RepeatsNames.Create(repeatSheetSymbol.GetDesignator()));
            }

            return repeatNames;
        }

        /// <summary>
        /// designator is used only for the violation. The two lists are built lazily and stay null
        /// when no index is shared.
        /// </summary>
        private void CheckForDuplicatedIndexes(string designator, MultiMapFast<int, int> indexToOccurrencesMap, IReadOnlyList<SheetSymbol> repeatSheetSymbols, ProjectData project)
        {
            List<int> duplicatedIndexes = null;
            List<SheetSymbol> problematicRepeatSheetSymbols = null;
            foreach (var index in indexToOccurrencesMap.Keys)
            {
                // Keys for which ContainsMultiple does not hold are not duplicates and are
                // skipped.
                if (!indexToOccurrencesMap.ContainsMultiple(index)) continue;

                if (duplicatedIndexes == null) duplicatedIndexes = new List<int>();

                duplicatedIndexes.Add(index);

                // Each position holding this index is turned back into its symbol and added once,
                // so a symbol sharing several duplicated indexes appears only once.
                indexToOccurrencesMap[index].ForEach(sheetSymbolIdx =>
                {
                    var problematicRepeatSheetSymbol = repeatSheetSymbols[sheetSymbolIdx];
                    if (problematicRepeatSheetSymbols == null)
                        problematicRepeatSheetSymbols = new List<SheetSymbol>();
                    if (!problematicRepeatSheetSymbols.Contains(problematicRepeatSheetSymbol))
                        problematicRepeatSheetSymbols.Add(problematicRepeatSheetSymbol);
                });
            }

            // When duplicatedIndexes is set, the symbol list is set too, because each duplicated
            // key adds its symbols. The group check then drops a set that was already reported.
            if (duplicatedIndexes != null && !HasViolationBeenAlreadyReported(problematicRepeatSheetSymbols))
            {
                var violation = new SheetSymbolsWithDuplicatedIndexes(RT_Workspace.TErrorKind.eDuplicateIndexInMultipleElements, designator,
                                                problematicRepeatSheetSymbols, duplicatedIndexes);
                // Suppression info is gathered over all symbols named in the violation.
                var noErcInfo = GetNoErcInfoAll(problematicRepeatSheetSymbols, project);
                AddViolation(violation, noErcInfo);
            }
        }

        /// <summary>
        /// Records the group when it is missing, so a single call both checks and registers. The
        /// first caller for a given set of ids gets false and reports; later callers get true.
        /// </summary>
        private bool HasViolationBeenAlreadyReported(IEnumerable<SheetSymbol> sheetSymbols)
        {
            var sheetSymbolsIdsGroup = new SheetSymbolsIdsGroup(sheetSymbols);

            if (reportedSheetSymbolsIdsGroups == null)
                reportedSheetSymbolsIdsGroups = new List<SheetSymbolsIdsGroup>();

            if (reportedSheetSymbolsIdsGroups.Contains(sheetSymbolsIdsGroup))
                return true;

            reportedSheetSymbolsIdsGroups.Add(sheetSymbolsIdsGroup);
            return false;
        }

        /// <summary>
        /// A set of sheet symbol ids compared by value, whatever order the symbols were supplied
        /// in.
        /// </summary>
        private class SheetSymbolsIdsGroup : IEquatable<SheetSymbolsIdsGroup>
        {
            private readonly IReadOnlyList<Layer2Id> sheetSymbolsIdsInOrder;

            public SheetSymbolsIdsGroup(IEnumerable<SheetSymbol> sheetSymbols)
            {
                // Sorting makes two groups with the same ids in different orders equal under
                // SequenceEqual, and gives them the same hash.
                sheetSymbolsIdsInOrder = sheetSymbols.Select(sheetSymbol => sheetSymbol.Id)
                                                        .OrderBy(sheetSymbolId => sheetSymbolId)
                                                        .ToList();
            }

            public override bool Equals(object obj)
            {
                var @object = obj as SheetSymbolsIdsGroup;
                if (@object != null)
                    return Equals(@object);

                return false;
            }

            public bool Equals(SheetSymbolsIdsGroup other)
            {
                return other != null
                    && sheetSymbolsIdsInOrder.SequenceEqual(other.sheetSymbolsIdsInOrder);
            }

            public override int GetHashCode()
            {
                // unchecked lets the multiply-and-add wrap on overflow instead of throwing. The
                // hash follows the sorted order, so equal groups hash alike.
                unchecked
                {
                    int hash = 19;
                    foreach (var sheetSymbolsId in sheetSymbolsIdsInOrder)
                    {
                        hash = hash * 31 + sheetSymbolsId.GetHashCode();
                    }

                    return hash;
                }
            }
        }
    }
}
