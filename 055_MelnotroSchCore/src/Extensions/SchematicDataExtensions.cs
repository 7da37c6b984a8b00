/*
 * Schematic helpers that derive the related harness file path from the schematic's file path,
 * forward harness refresh and removal notices to the original project of the schematic's project
 * owner, and request a redraw of formula labels.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Base.Utils;
using System;
using RT_Workspace;

namespace Melnotro.Sch.Core.Extensions
{
    public static class SchematicDataExtensions
    {
        public static String GetRelatedHarnessFilePath(this SchematicData schematic)
        {
            return schematic.GetFilePath().ChangeToHarnessFilePath();
        }

        public static void NotifyApplicationAboutHarnessDefinitionsRefresh(this SchematicData schematic)
        {
            // The null-conditional call means no notice is sent when there is no original project.
            GetOriginalProject(schematic)?.DM_RefreshHarnessDefinitions();
        }

        public static void NotifyApplicationAboutHarnessFileRemoval(this SchematicData schematic, string harnessFilePath)
        {
            GetOriginalProject(schematic)?.DM_RemoveHarnessFile(harnessFilePath);
        }

        private static IProject GetOriginalProject(SchematicData schematic)
        {
            return schematic.GetProject().Owner.OriginalProject;
        }

        public static void GraphicallyInvalidateFormulaLabels(this SchematicData schematic, params string[] parameterNames)
        {
            // Closed or closing schematics are skipped, so no redraw is requested for them.
            if (schematic.State == SchematicDataState.Closed || schematic.IsClosing) return;

            FormulaUpdateUtils.GraphicallyInvalidateFormulaLabels(schematic.SchData, parameterNames);
        }
    }
}
