/*
 * Queues refreshes of open document views after compilation. The multi-part naming global setting
 * is remembered from construction. When a run sees a different value, the plugin queues a refresh
 * of open documents and returns without further checks. Otherwise it collects file paths of
 * in-project schematics that have texts with links and, if there are any, queues a refresh limited
 * to those files.
 */
using System.Collections.Generic;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Interfaces.Compilation;
using Melnotro.Sch.Interfaces.Design;

namespace Melnotro.Sch.Compilation.Compiler.Plugins
{
    public class OpenDocumentsViewUpdaterPlugin : ICompilerPlugin
    {
        /// <summary>
        /// The last seen value, compared on every Execute and replaced only when it differs.
        /// </summary>
        private MultiPartNaming prevMultiPartNamingOptionValue;

        public string Name => "OpenDocumentsViewUpdater";

        public OpenDocumentsViewUpdaterPlugin(IGlobalSettings globalSettings)
        {
            prevMultiPartNamingOptionValue = globalSettings.GetMultiPartNaming();
        }

        public void Execute(PluginsInput input, PluginsResult result)
        {
            var multiPartNamingOptionValue = input.GlobalSettings.GetMultiPartNaming();
            if (multiPartNamingOptionValue != prevMultiPartNamingOptionValue)
            {
                input.ProjectContainer.RegisterCompilationNotification(
                    () =>
                    {
                        IoCProvider.Resolve<ISchDynamicCompilatorExt>().RefreshOpenDocuments(false);
                    },
                    input.Project.Version,
                    CompileNotificationType.UpdateDocumentViews
                );
                prevMultiPartNamingOptionValue = multiPartNamingOptionValue;
                // Returning here skips the linked-text scan for this run; the scan runs again on
                // the next Execute, when the stored value matches.
                return;
            }

            // This stays null until a match is found, so a project with no such schematics
            // allocates no list and queues no notification.
            List<string> documentsWithTextFramesWithLinks = null;
            foreach (var schematicData in input.Project.Schematics.Values)
            {
                // Schematics whose original state is anything other than InProject are ignored,
                // even if they contain linked texts.
                if (schematicData.OriginalState != SchematicDataState.InProject) continue;
                if (!schematicData.HasAnyTextsWithLinks()) continue;
                documentsWithTextFramesWithLinks ??= new List<string>();
                documentsWithTextFramesWithLinks.Add(schematicData.GetFilePath());
            }

            if (documentsWithTextFramesWithLinks == null) return;
            input.ProjectContainer.RegisterCompilationNotification(
                () =>
                {
                    // The lambda captures the list built in this run, so the refresh uses exactly
                    // the paths collected here.
                    IoCProvider.Resolve<ISchDynamicCompilatorExt>().RefreshOpenDocuments(
                        documentsWithTextFramesWithLinks,
                        false
                    );
                },
                input.Project.Version,
                CompileNotificationType.UpdateDocumentViews
            );
        }
    }
}
