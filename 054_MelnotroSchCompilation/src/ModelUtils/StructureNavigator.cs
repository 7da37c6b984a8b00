using System;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.SignalCreator.Project;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.ModelUtils
{
    /// <summary>
    /// Follows the project structure between sheet entries and the ports of the sheets below them;
    /// an entry and a port match by name, ignoring case.
    /// </summary>
    public static class StructureNavigator
    {
        /// <summary>
        /// In the hierarchical scopes a port of a child sheet of the entry's sheet symbol; in the
        /// others, where ports are global, a port of any sheet.
        /// </summary>
        public static bool HasSheetEntryAnyMatchingPorts(this SheetEntry sheetEntry, ISchematicsCollection schematics, TFlattenMode hierarchyMode)
        {
            var sheetsToSearch = Core.ProjectUtils.ProjectUtils.IsOneOfHierarchicalScopes(hierarchyMode)
                ? sheetEntry.OwnerObject.GetSymbolSchematicNames().Select(schematics.Get).Where(schematic => schematic != null)
                : schematics.Values;
            return sheetsToSearch.Any(schematic => schematic.GetObjectsByType<Port>().Any(port => IsSameName(port.GetName(), sheetEntry.GetName())));
        }

        /// <summary>
        /// A sheet symbol that places the port's sheet has an entry of the port's name.
        /// </summary>
        public static bool HasPortAnyMatchingSheetEntries(this Port port, ProjectStructure structure, ISchematicsCollection schematics)
        {
            return structure.GetSchematicParentSchematicsInfos(port.GetSchematicId())
                .Select(info => schematics.Get(info.ParentSchematicId)?.GetObject<SheetSymbol>(info.ParentSheetSymbolId))
                .Any(sheetSymbol => sheetSymbol != null && sheetSymbol.GetSheetEntries().Any(entry => IsSameName(entry.GetName(), port.GetName())));
        }

        private static bool IsSameName(string name1, string name2)
        {
            return string.Equals(name1, name2, StringComparison.OrdinalIgnoreCase);
        }
    }
}
