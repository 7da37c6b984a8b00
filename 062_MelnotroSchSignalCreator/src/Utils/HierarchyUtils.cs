using System.Collections.Generic;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;

namespace Melnotro.Sch.SignalCreator.Utils
{
    /// <summary>
    /// Lookups along a hierarchy path.
    /// </summary>
    public static class HierarchyUtils
    {
        /// <summary>
        /// Yields the directives of type <typeparamref name="T"/> that the blankets of each parent
        /// sheet symbol on the path hold, bottom level first, each with the path of the sheet the
        /// symbol stands on. Masked directives are left out. A path already in
        /// <paramref name="hierarchyPaths"/> ends the walk (its levels above were walked too) and a
        /// sheet symbol already in <paramref name="sheetSymObjIds"/> for its path is skipped.
        /// </summary>
        public static IEnumerable<ObjectInfo> GetDirectiveObjectsFromParentSheetSymbols<T>(HierarchyPath hierarchyPath,
            ISchematicsCollection schematics, HashSet<HierarchyPath> hierarchyPaths = null,
            HashSet<HierarchyObjId> sheetSymObjIds = null) where T : DirectiveObject
        {
            for (HierarchyPath path = hierarchyPath; path != null && !path.IsEmpty(); path = path.MoveUp())
            {
                if (hierarchyPaths != null && !hierarchyPaths.Add(path))
                {
                    yield break;
                }

                HierarchyPath parentPath = path.MoveUp();
                if (sheetSymObjIds != null && !sheetSymObjIds.Add(new HierarchyObjId(path.GetBottomId(), parentPath)))
                {
                    continue;
                }

                SchematicData schematic = schematics.Get(path.GetBottomSchematicId());
                if (!(schematic?.GetObject<SheetSymbol>(path.GetBottomId()) is SheetSymbol sheetSymbol))
                {
                    continue;
                }

                foreach (var blanketId in sheetSymbol.GetBlanketsIds())
                {
                    if (!(schematic.GetObject<Blanket>(blanketId) is Blanket blanket))
                    {
                        continue;
                    }

                    foreach (var directiveId in blanket.GetDirectiveObjectsIds())
                    {
                        if (schematic.GetObject(directiveId) is T directive && !schematic.GetCompileMasksCollector().IsMasked(directive))
                        {
                            yield return new ObjectInfo(Layer3Id.Create(), directive.GetDirectiveType(), directive, parentPath);
                        }
                    }
                }
            }
        }
    }
}
