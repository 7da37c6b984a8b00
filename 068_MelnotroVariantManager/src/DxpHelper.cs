/*
 * Static helpers over the design workspace obtained from GlobalVars.Client. They locate the
 * workspace and projects, route "module:command" strings through the message router, and collect a
 * project's schematic documents and a flattened document's sheet symbols and component classes.
 * They also open the properties panel. The methods hold no state: each call reads the host again,
 * so results reflect whatever project is focused at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Melnotro.VariantManager.UI.Properties;
using DXP;
using RT_ClientServerInterface;
using RT_Workspace;

namespace Melnotro.VariantManager
{
    internal static class DxpHelper
    {
        internal static IWorkspace GetWorkspace()
        {
            // Yields null when the client is unset or its workspace is not an IWorkspace, so
            // callers must check for null.
            return GlobalVars.Client?.GetDXPWorkspace() as IWorkspace;
        }

        internal static IProject GetCurrentProject()
        {
            var workspace = GetWorkspace();
            return workspace?.DM_FocusedProject();
        }

        /// <summary>
        /// Joins module and command with a colon, so ("Sch", "Zoom") is sent as "Sch:Zoom". When
        /// the router reports the command disabled, it returns false without sending, unless force
        /// is true. paratemets goes by ref to the router, but any change the router makes stays in
        /// this local copy.
        /// </summary>
        internal static bool SendCommandToModule(string module, string command, string paratemets, bool force = false)
        {
            var commandName = module + @":" + command;
            if (!Utils.MessageRouterGetCommandEnabled(commandName, paratemets, null) && !force)
            {
                return false;
            }

            Utils.MessageRouterSendCommandToModule(commandName, ref paratemets, null);
            return true;
        }

        /// <summary>
        /// Same routing against a given view, with no force option, so a disabled command is never
        /// sent.
        /// </summary>
        internal static bool SendCommandToModule(string module, string command, string paratemets, IServerDocumentView view)
        {
            var commandName = module + @":" + command;
            if (!Utils.MessageRouterGetCommandEnabled(commandName, paratemets, view))
            {
                return false;
            }

            Utils.MessageRouterSendCommandToModule(commandName, ref paratemets, view);
            return true;
        }

        /// <summary>
        /// Keeps only documents whose kind equals "SCH" exactly, case included, and materializes
        /// them into an array; a project with no logical documents gives an empty sequence.
        /// </summary>
        internal static IEnumerable<IDocument> GetSchematicDocuments(this IProject project)
        {
            return GetLoadedDocuments(project)?.Where(IsSchDocument).ToArray()
                   ?? Array.Empty<IDocument>();
        }

        /// <summary>
        /// Reads every logical document by index from 0 to count-1 and keeps entries as returned,
        /// without dropping nulls.
        /// </summary>
        private static IEnumerable<IDocument> GetLoadedDocuments(IProject project)
        {
            var count = project.DM_LogicalDocumentCount();
            var logicalDocuments = new List<IDocument>();
            for (var i = 0; i < count; i++)
            {
                var document = project.DM_LogicalDocuments(i);
                logicalDocuments.Add(document);
            }

            return logicalDocuments;
        }

        private static bool IsSchDocument(IDocument document)
        {
            return document.DM_DocumentKind() == "SCH";
        }

        public static void DisplayPropertiesPanel()
        {
            var processName = new StringBuilder(@"InteractiveProperties:DisplayInteractivePropertiesPanel");
            var processParameters = new StringBuilder(@"Action=Show|SetFocus=False");

            var p = GlobalVars.Client;
            // When the client does not implement IProcessLauncher, the panel request is silently
            // skipped.
            if (p is IProcessLauncher iprocessLauncher)
            {
                iprocessLauncher.SendMessage(processName, processParameters, 10000, p.GetCurrentView());
            }
        }

        internal static IProject GetProjectByDocumentFilePath(string filePath)
        {
            var client = GlobalVars.Client;
            // Goes from path to document to its owning project, and any missing step yields null;
            // GlobalVars.Client itself must be set.
            return client.GetDXPWorkspace()?.DM_GetDocumentFromPath(filePath)?.DM_Project() as IProject;
        }

        internal static IProject GetProjectByFilePath(string filePath)
        {
            var client = GlobalVars.Client;
            return client.GetDXPWorkspace()?.DM_GetProjectFromPath(filePath) as IProject;
        }

        /// <summary>
        /// Skips null sheet symbols, so the result may hold fewer entries than DM_SheetSymbolCount
        /// reports.
        /// </summary>
        internal static IEnumerable<ISheetSymbol> GetSheetSymbols(this IDocument flattened)
        {
            var result = new List<ISheetSymbol>();
            var count = flattened.DM_SheetSymbolCount();
            for (var i = 0; i < count; i++)
            {
                var sheetSymbol = flattened.DM_SheetSymbols(i);
                if (sheetSymbol != null)
                {
                    result.Add(sheetSymbol);
                }
            }

            return result;
        }

        public static IEnumerable<IComponentClass> GetComponentClasses(IDocument flattened)
        {
            var result = new List<IComponentClass>();
            var count = flattened.DM_ComponentClassCount();
            for (var i = 0; i < count; i++)
            {
                var componentClass = flattened.DM_ComponentClasses(i);
                if (componentClass != null)
                {
                    result.Add(componentClass);
                }
            }

            return result;
        }
    }
}
