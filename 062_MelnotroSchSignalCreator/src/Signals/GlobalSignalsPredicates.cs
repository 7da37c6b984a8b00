/*
 * Builds predicates over schematic ids that choose which schematics a signal search may draw net
 * labels, cross-sheet connectors, ports and power objects from, based on the TFlattenMode. Each
 * method first returns a fixed predicate for the reuse or NONE modes. Otherwise it derives one
 * from the schematic data. The net-label predicate is built on the power-object predicate. It
 * keeps the schematic ids where objectsCollector finds power objects named like the label and
 * passing that filter. Locality of power objects comes from LocalPowerObjectsCollector, which
 * caches its answers.
 */
using Melnotro.Sch.Core.Collectors;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Project;
using RT_Workspace;
using System;
using System.Collections.Generic;

namespace Melnotro.Sch.SignalCreator.Signals
{
    public static class GlobalSignalsPredicates
    {
        public static Func<Layer2Id, bool> GetPredicateToGetNetLabels(
            string netLabelText,
            Layer2Id schematicId,
            ISchematicsCollection schematics,
            ProjectScopeObjectsCollector objectsCollector,
            LocalPowerObjectsCollector powerObjectsCollector,
            TFlattenMode hierarchyMode)
        {
            // Only DESIGN_REUSE_BLOCKS returns early here. PROJECT_REUSE_BLOCKS goes on to the
            // power-object search, which in that mode uses GetPredicateDiff(schematicId).
            if (hierarchyMode == TFlattenMode.DESIGN_REUSE_BLOCKS)
            {
                return SignalsCreatorUtils.GetPredicateTrue();
            }
            // The schematic lookup runs only when the mode is not NONE, because the ||
            // short-circuits.
            if (hierarchyMode == TFlattenMode.NONE || !schematics.Get(schematicId).HasAnyPowerObjectWithGivenName(netLabelText))
            {
                return SignalsCreatorUtils.GetPredicateFalse();
            }

            // Collects each matching schematic id once. A schematic with several matching power
            // objects adds one key.
            var keys = new List<Layer2Id>();
            var occurrencesInGivenHierarchyMode = objectsCollector.GetPowerObjectOccurrences(netLabelText, GetPredicateToGetPowerObjects(netLabelText, schematicId, powerObjectsCollector, hierarchyMode));
            // Only the schematic id of each occurrence is used. The first tuple element is
            // ignored.
            foreach (var (_, schematicId2) in occurrencesInGivenHierarchyMode)
            {
                if (!keys.Contains(schematicId2))
                {
                    keys.Add(schematicId2);
                }
            }
            return SignalsCreatorUtils.GetPredicateAnyOf(keys);
        }

        public static Func<Layer2Id, bool> GetPredicateToGetCrossSheetConnectors(
           Layer2Id schematicId,
           HierarchyPath hierarchyPath,
           ISchematicsCollection schematics,
           TFlattenMode hierarchyMode)
        {
            // Unlike ports, a sheet symbol is looked up only in non-reuse modes.
            if (hierarchyMode == TFlattenMode.PROJECT_REUSE_BLOCKS || hierarchyMode == TFlattenMode.DESIGN_REUSE_BLOCKS)
            {
                return SignalsCreatorUtils.GetPredicateTrue();
            }

            var schematic = schematics.Get(hierarchyPath.GetBottomSchematicId());
            // The bottom entry of the path names the sheet symbol. If its schematic is missing,
            // the ?. leaves sheetSymbol null.
            var sheetSymbol = schematic?.GetObject<SheetSymbol>(hierarchyPath.GetBottomId());

            // A missing sheet symbol or a single-sheet symbol restricts the search to schematicId
            // itself.
            if (sheetSymbol is null || !sheetSymbol.IsMultiSheetSymbol())
            {
                return SignalsCreatorUtils.GetPredicateEqual(schematicId);
            }

            var result = new List<Layer2Id>();
            // Names that TryGetId cannot resolve are skipped. If none resolve, GetPredicateAnyOf
            // receives an empty list.
            foreach (var item in sheetSymbol.GetSymbolSchematicNames())
            {
                if (schematics.TryGetId(item, out Layer2Id schematicId2))
                {
                    result.Add(schematicId2);
                }
            }
            return SignalsCreatorUtils.GetPredicateAnyOf(result);
        }

        public static Func<Layer2Id, bool> GetPredicateToGetPorts(
            Layer2Id schematicId,
            TFlattenMode hierarchyMode)
        {
            if (hierarchyMode == TFlattenMode.PROJECT_REUSE_BLOCKS || hierarchyMode == TFlattenMode.DESIGN_REUSE_BLOCKS)
            {
                return SignalsCreatorUtils.GetPredicateTrue();
            }
            return SignalsCreatorUtils.GetPredicateEqual(schematicId);
        }

        public static Func<Layer2Id, bool> GetPredicateToGetPowerObjects(
            string powerObjectName,
            Layer2Id schematicId,
            LocalPowerObjectsCollector powerObjectsCollector,
            TFlattenMode hierarchyMode)
        {
            // The reuse modes are checked first, so IsLocal is never consulted for them.
            if (hierarchyMode == TFlattenMode.PROJECT_REUSE_BLOCKS || hierarchyMode == TFlattenMode.DESIGN_REUSE_BLOCKS)
            {
                return SignalsCreatorUtils.GetPredicateDiff(schematicId);
            }
            // A name that is local to schematicId yields GetPredicateFalse, as does NONE. Any
            // other case yields GetPredicateTrue.
            if (hierarchyMode == TFlattenMode.NONE || powerObjectsCollector.IsLocal(powerObjectName, schematicId))
            {
                return SignalsCreatorUtils.GetPredicateFalse();
            }
            return SignalsCreatorUtils.GetPredicateTrue();
        }
    }
}
