/*
 * Decides after each compilation whether to queue a project-structure-changed notification for the
 * original project. The notification is queued when the structure differences carry the Structure
 * flag or when auto sheet numbering was switched on or off. While numbering stays on, a change to
 * the document order id or the device sheet editing setting also queues it. The previous values
 * are held in fields and refreshed at the end of every run, whether or not a notification was
 * queued.
 */
using System;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.SignalCreator.ProjectUtils;

namespace Melnotro.Sch.Compilation.Compiler.Plugins
{
    public class ProjectStructureChangesNotifierPlugin : ICompilerPlugin
    {
        /// <summary>
        /// These fields start as false, Guid.Empty and false, so a first run with auto sheet
        /// numbering on counts as a toggle and queues the notification.
        /// </summary>
        private bool prevAutoSheetNumberingOptionValue;
        private Guid prevProjectDocumentsOrderId;
        private bool prevAllowDeviceSheetEditingOptionValue;

        public string Name => "ProjectStructureChangesNotifier";

        public void Execute(PluginsInput input, PluginsResult result)
        {
            var project = input.Project;
            var autoSheetNumberingOptionValue = input.ProjectOptions.AutoSheetNumbering;
            var projectDocumentsOrderId = project.ProjectDocumentsOrder.Id;
            var allowDeviceSheetEditingOptionValue = input.GlobalSettings.GetAllowDeviceSheetEditing();

            // sheet numbering ui tool invalidates structure changes storage
            if (input.ProjectStructuresDiffs.HasFlag(ProjectStructuresDifferences.Structure)
                || HaveAutoSheetNumberingActivityOrContentBeenModified(
                    autoSheetNumberingOptionValue,
                    projectDocumentsOrderId,
                    allowDeviceSheetEditingOptionValue
                ))
            {
                var container = input.ProjectContainer;
                // The action id is passed along with the project version and notification type on
                // every registration.
                container.RegisterUniqueCompilationNotification(
                    () =>
                    {
                        // The null-conditional operator skips the call when the container has no
                        // original project.
                        container.OriginalProject?.DM_ProjectStructureChanged();
                    },
                    project.Version,
                    CompileNotificationType.UpdateDocumentViews,
                    ActionId.ProjectStructureChangedNotificationDoClearMelnotroProjectStructureChanges
                );
            }

            // These assignments run on every call, so each comparison is only against the
            // immediately preceding run.
            prevAutoSheetNumberingOptionValue = autoSheetNumberingOptionValue;
            prevProjectDocumentsOrderId = projectDocumentsOrderId;
            prevAllowDeviceSheetEditingOptionValue = allowDeviceSheetEditingOptionValue;
        }

        private bool HaveAutoSheetNumberingActivityOrContentBeenModified(
            bool autoSheetNumberingOptionValue,
            Guid projectDocumentsOrderId,
            bool allowDeviceSheetEditingOptionValue)
        {
            var result = false;
            // Example: previous false and current true gives true without checking the order or
            // editing setting. Previous and current both false gives false even if the order id
            // changed.
            if (autoSheetNumberingOptionValue != prevAutoSheetNumberingOptionValue)
            {
                result = true;
            }
            else if (autoSheetNumberingOptionValue)
            {
                result = projectDocumentsOrderId != prevProjectDocumentsOrderId ||
                         allowDeviceSheetEditingOptionValue != prevAllowDeviceSheetEditingOptionValue;
            }

            return result;
        }
    }
}
