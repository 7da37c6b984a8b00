/*
 * Connects the interactive properties code to the host client's DXP workspace. It finds the
 * focused document and the shown documents of the focused project, maps DXP documents to server
 * documents by full path, resolves a server document's project, and forwards key presses to the
 * client's hotkey buffer. Every workspace lookup goes through GlobalVars.Client. When the
 * workspace is unavailable, a lookup yields null, false or an empty sequence. IsFreeDocument
 * passes the result of GetProjectByServerDocument to IsFreeDocumentsProject, so a file the
 * workspace cannot resolve counts as a free document.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using System.Collections.Generic;
using RT_ClientServerInterface;
using DXP;
using Melnotro.Edp.Classes.Utils;
using System.Windows.Input;
using KeyEventArgs = System.Windows.Input.KeyEventArgs; // Conflict with Melnotro.Controls via WindowsAPI
using Melnotro.Controls.Wpf.Editors;

namespace Melnotro.Designer.InteractiveProperties.Server
{
    /// <summary>
    /// Provides an implementation for hosting interaction.
    /// </summary>
    internal class HostingInteractionService : IHostingInteractionService
    {
        /// <inheritdoc/>
        public IServerDocument GetActiveDocument()
        {
            // The null-conditional call means that both a missing workspace and a workspace with
            // no focused document end in the null return below.
            IDXPDocument curDxpDocument = GlobalVars.Client.GetDXPWorkspace()?.DM_FocusedDocument();
            if (curDxpDocument == null)
            {
                return null;
            }

            using ComObjectReleaser curDxpDocumentReleaser = new ComObjectReleaser(curDxpDocument);
            // The DXP document is used only to get its full path. The server document is then
            // looked up by that path, and the lookup can itself return null.
            return GlobalVars.Client.GetDocumentByPath(curDxpDocument.DM_FullPath());
        }

        /// <inheritdoc/>
        public bool IsFreeDocument(IServerDocument serverDocument)
        {
            IDXPProject project = this.GetProjectByServerDocument(serverDocument);
            return this.IsFreeDocumentsProject(project);
        }

        /// <inheritdoc/>
        public IEnumerable<IServerDocument> GetActiveDocumentsByFocusedProject()
        {
            // This is an iterator, so nothing here runs until the caller enumerates. A missing
            // workspace or focused project gives an empty sequence rather than null.
            IDXPProject focusedProject = GlobalVars.Client.GetDXPWorkspace()?.DM_FocusedProject();
            if (focusedProject == null)
            {
                yield break;
            }
#pragma warning disable S1629
            using ComObjectReleaser projectReleaser = new ComObjectReleaser(focusedProject);
            // The document count is read again on every pass. Each document's releaser is disposed
            // once enumeration moves past that document or stops early.
            for (int j = 0; j < focusedProject.DM_LogicalDocumentCount(); j++)
            {
                IDXPDocument document = focusedProject.DM_LogicalDocuments(j);
                using (ComObjectReleaser documentReleaser = new ComObjectReleaser(document))
                {
                    IServerDocument serverDocument = GlobalVars.Client.GetDocumentByPath(document.DM_FullPath());
                    // Documents that have no server counterpart, or that are not currently shown,
                    // are skipped.
                    if (serverDocument == null || !serverDocument.GetIsShown())
                    {
                        continue;
                    }

                    yield return serverDocument;
                }
            }
#pragma warning restore S1629
        }

        /// <inheritdoc/>
        public IDXPProject GetProjectByServerDocument(IServerDocument serverDocument)
        {
            string documentName = serverDocument.GetFileName();
            return this.GetProjectByDocumentName(documentName);
        }

        private IDXPProject GetProjectByDocumentName(string documentName)
        {
            // A null file name gives no project, so no workspace lookup is made.
            if (documentName == null)
            {
                return null;
            }

            IDXPWorkSpace workspace = GlobalVars.Client.GetDXPWorkspace();
            if (workspace == null)
            {
                return null;
            }

            // A path the workspace cannot resolve falls back to the free-documents project.
            IDXPDocument currentDoc = workspace.DM_GetDocumentFromPath(documentName);
            if (currentDoc == null)
            {
                return workspace.DM_FreeDocumentsProject();
            }

            return currentDoc.DM_Project();
        }

        public bool IsFreeDocumentsProject(IDXPProject project)
        {
            IDXPWorkSpace workspace = GlobalVars.Client.GetDXPWorkspace();
            if (workspace == null)
            {
                return false;
            }

            // This uses == on interface references, which is reference equality. A missing
            // workspace always reports false.
            return project == workspace.DM_FreeDocumentsProject();
        }

        /// <summary>
        /// Returns false without forwarding when IsSpecialKeyInEditor matches. Otherwise the WPF
        /// key is converted to a Win32 virtual key. If the client buffer accepts it, the current
        /// hotkey is launched at once, and that acceptance is the return value. Modifier state is
        /// read from Keyboard.Modifiers at call time, not from the event arguments.
        /// </summary>
        public bool PassKeyToClient(KeyEventArgs key)
        {
            if (this.IsSpecialKeyInEditor(key))
            {
                return false;
            }

            var res = GlobalVars.Client.GetGUIManager().AddKeyToBuffer(
                KeyInterop.VirtualKeyFromKey(key.Key),
                ((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt),
                ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift),
                ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control));
            if (res)
            {
                GlobalVars.Client.GetGUIManager().LaunchCurrentHotkey();
            }

            return res;
        }

        private bool IsSpecialKeyInEditor(KeyEventArgs key)
        {
            // True only when Alt and Ctrl are both held and the event's original source is an
            // IEditor. Such key combinations are left to the editor instead of going to the
            // client.
            return ((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) && key.OriginalSource is IEditor;
        }
    }
}
