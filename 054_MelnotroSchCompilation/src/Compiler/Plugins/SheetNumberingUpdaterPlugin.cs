/*
 * Recomputes sheet numbers on the project being compiled when auto sheet numbering is on and
 * something that affects numbering has changed. It then queues a notification that copies the new
 * SheetNumber and SheetTotal values into the matching schematics of the original project given at
 * construction. The option value, document order id and device sheet editing setting from the
 * previous run are kept in fields to detect changes. A pending flag is set when the notification
 * is queued and cleared when its action runs; while it is set, every run recomputes, even with no
 * other change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.Compilation.Compiler.PluginsUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.ProjectUtils;

namespace Melnotro.Sch.Compilation.Compiler.Plugins
{
    public class SheetNumberingUpdaterPlugin : ICompilerPlugin
    {
        /// <summary>
        /// This project receives the values computed on input.Project when the queued notification
        /// runs.
        /// </summary>
        private readonly ProjectData originalProject;
        
        private bool prevAutoSheetNumberingOptionValue;
        private Guid prevProjectDocumentsOrderId;
        private bool prevAllowDeviceSheetEditingOptionValue;
        /// <summary>
        /// True from queueing the notification until its action runs.
        /// </summary>
        private bool pendingNotification;

        public string Name => "SheetNumberingUpdater";

        public SheetNumberingUpdaterPlugin(ProjectData originalProject)
        {
            this.originalProject = originalProject;
        }

        public void Execute(PluginsInput input, PluginsResult result)
        {
            var project = input.Project;
            var autoSheetNumberingOptionValue = input.ProjectOptions.AutoSheetNumbering;
            var projectDocumentsOrder = project.ProjectDocumentsOrder;
            var allowDeviceSheetEditingOptionValue = input.GlobalSettings.GetAllowDeviceSheetEditing();

            // With the option off nothing is computed, but the previous values are still recorded
            // below. Switching the option back on therefore triggers a pass through the
            // !prevAutoSheetNumberingOptionValue test.
            if (autoSheetNumberingOptionValue)
            {
                var structureDifferences = input.ProjectStructuresDiffs;

                var structureHasBeenChanged = (structureDifferences & ProjectStructuresDifferences.Structure) != 0;
                // Example: the option is on in both runs, the order id and editing setting are
                // unchanged, neither difference flag is set and nothing is pending, so the block
                // is skipped.
                if (pendingNotification || !prevAutoSheetNumberingOptionValue || structureHasBeenChanged
                    || (structureDifferences & ProjectStructuresDifferences.TrueDuplicatesCorrespondingState) != 0
                    || projectDocumentsOrder.Id != prevProjectDocumentsOrderId
                    || allowDeviceSheetEditingOptionValue != prevAllowDeviceSheetEditingOptionValue)
                {
                    // The resolver is built from the document order, the schematic id to file path
                    // map, and the structure's entries, top schematic and no-main-path schematic
                    // ids. project.SheetNumberCanBeUpdated is handed over as a delegate.
                    var sheetNumberResolver = SheetNumberingResolver.CollectSheetNumbers(
                        projectDocumentsOrder,
                        project.GetSchematicIdToFilePath(),
                        input.ProjectStructure.SchematicEntries,
                        input.ProjectStructure.TopSchematicId,
                        input.ProjectStructure.NoMainPathSchematicsIds,
                        project.SheetNumberCanBeUpdated
                    );

                    // Numbers are written into the compiled project, and the ids of the changed
                    // schematics come back; only those ids are copied to the original later.
                    var updated = SheetNumberingUpdater.UpdateSheetNumbers(sheetNumberResolver, project, out var updatedSchematicsIds);

                    // A notification is registered only when at least one number actually changed.
                    if (updated)
                    {
                        input.ProjectContainer.RegisterUniqueCompilationNotification(
                            () =>
                            {
                                UpdateSheetNumberingInOriginalSchematics(
                                    originalProject.Schematics,
                                    project.Schematics,
                                    updatedSchematicsIds
                                );
                                // This is cleared inside the action, so it happens only when the
                                // notification runs, not when it is queued.
                                pendingNotification = false;
                            },
                            project.Version,
                            CompileNotificationType.RefreshProjectComponents,
                            ActionId.SheetNumberingUpdateProjectLabels
                        );
                        // The flag is set after registering, so any run before the action fires
                        // recomputes and may queue again.
                        pendingNotification = true;
                    }
                }
            }

            // These values are recorded on every run, including runs where the option is off.
            prevAutoSheetNumberingOptionValue = autoSheetNumberingOptionValue;
            prevProjectDocumentsOrderId = projectDocumentsOrder.Id;
            prevAllowDeviceSheetEditingOptionValue = allowDeviceSheetEditingOptionValue;
        }

        /// <summary>
        /// For each updated id found in both collections, this rebuilds the original schematic's
        /// parameter list, swapping in the copy's SheetNumber and SheetTotal values. Ids missing
        /// from either collection are skipped without error.
        /// </summary>
        private void UpdateSheetNumberingInOriginalSchematics(
            ISchematicsCollection originalSchematics,
            ISchematicsCollection copiedSchematics,
            List<Layer2Id> updatedSchematicsIds)
        {
            foreach (var updatedSchematicId in updatedSchematicsIds)
            {
                if (!copiedSchematics.TryGet(updatedSchematicId, out var copiedSchematic)) continue;
                if (!originalSchematics.TryGet(updatedSchematicId, out var originalSchematic)) continue;
                var copiedSchParameters = copiedSchematic.Parameters;
                // Names are matched case-insensitively and the first match wins. A missing
                // parameter gives null, which turns off replacement for that name in the loop
                // below.
                var copiedSheetNumber = copiedSchParameters.FirstOrDefault(
                    copiedSchParameter => copiedSchParameter.Name
                        .Equals("SheetNumber", System.StringComparison.OrdinalIgnoreCase)
                )?.Value;
                var copiedSheetTotal = copiedSchParameters.FirstOrDefault(
                    copiedSchParameter => copiedSchParameter.Name
                        .Equals("SheetTotal", System.StringComparison.OrdinalIgnoreCase)
                )?.Value;

                var originalSchParams = originalSchematic.Parameters;
                var newParameters = new List<Parameter>();
                foreach (var originalSchParam in originalSchParams)
                {
                    // A SheetNumber parameter is rebuilt only when the copied value equals its
                    // label's current text. Example: the copy holds 3 and the label reads 3, so it
                    // is rebuilt with value 3; if the label reads 2, the original parameter is
                    // kept.
                    if (copiedSheetNumber != null
                        && originalSchParam.Name
                            .Equals("SheetNumber", System.StringComparison.OrdinalIgnoreCase)
                        && copiedSheetNumber.Equals(((ISchDataLabel)originalSchParam.SchData).GetText()))
                    {
                        // The new parameter reuses the original's SchData, Name and Description
                        // and takes only the value from the copy.
                        var newParameter = DataModelUtils.CreateParameter(
                            originalSchParam.SchData,
                            originalSchParam.Name,
                            copiedSheetNumber,
                            originalSchParam.Description
                        );
                        newParameters.Add(newParameter);
                    }
                    else if (copiedSheetTotal != null
                        && originalSchParam.Name
                            .Equals("SheetTotal", System.StringComparison.OrdinalIgnoreCase)
                        && copiedSheetTotal.Equals(((ISchDataLabel)originalSchParam.SchData).GetText()))
                    {
                        var newParameter = DataModelUtils.CreateParameter(
                            originalSchParam.SchData,
                            originalSchParam.Name,
                            copiedSheetTotal,
                            originalSchParam.Description
                        );
                        newParameters.Add(newParameter);
                    }
                    else
                    {
                        // Every other parameter is kept as the same instance and in its original
                        // position.
                        newParameters.Add(originalSchParam);
                    }
                }

                // The whole list is set on the original schematic even when no entry was replaced.
                originalSchematic.SetParameters(newParameters);
            }
        }
    }
}
