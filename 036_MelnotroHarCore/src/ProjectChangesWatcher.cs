/*
 * Tracks one harness project's per-document builders, keyed by file path without regard to case,
 * and updates them as document lifecycle calls arrive: loading, renaming, removing, closing and
 * restoring. GetOrCreateSchematicBuilder is where builders are created and built. DocumentLoading
 * and RestoreDocumentContent first drop any existing entry so that it builds afresh.
 * ProcessObjects sends each action to the builder registered for its document path. Renames and
 * removals also update the HarnessProject, and a successful rename reports the project path
 * through the callback.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using Melnotro.Har.Base.Design;
using Melnotro.Har.Base.DesignUtils;
using Melnotro.Har.Core.Design;
using Melnotro.Har.Core.DesignUtils.Factories;
using Melnotro.Har.WiringDiagram;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.Objects.Harness;
using Melnotro.Sch.Interfaces;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Objects.Harness;
using Melnotro.Sch.Layer2Base.DesignUtils;

using NLog;

namespace Melnotro.Har.Core
{
    public class ProjectChangesWatcher : IDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private bool disposed;
        public HarnessProject Project { get; }
        private Action<string, string> ProjectChangedEvent { get; }

        /// <summary>
        /// Keys match regardless of case, so "A.sch" and "a.sch" share one builder; adding,
        /// renaming and removing all go through TryAdd, TryRemove or the indexer.
        /// </summary>
        private ConcurrentDictionary<string, HarnessDocumentBuilder> DocumentBuilders { get; } = new ConcurrentDictionary<string, HarnessDocumentBuilder>(StringComparer.OrdinalIgnoreCase);
        private HashSet<string> DocumentsToRebuildPaths { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The callback receives the project file path and a short reason tag, for example
        /// "PCW.DocumentRenamed".
        /// </summary>
        public ProjectChangesWatcher(string projectFilePath, ProjectContainer projectContainer,
            Action<string, string> projectChangedEvent)
        {
            Project = new HarnessProject(projectFilePath);
            ProjectChangedEvent = projectChangedEvent;
        }

        ~ProjectChangesWatcher()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only records that disposal happened and releases nothing, so repeated calls have no
        /// further effect.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (!disposed)
            {
                disposed = true;
            }
        }

        public void DocumentOpening(string documentFilePath)
        {
            // Paths that the project does not know are ignored without error.
            HarnessDocument document = Project.GetDocumentByFilePath(documentFilePath);
            if (document != null)
            {
                DocumentOpening(document);
            }
        }

        private void DocumentOpening(HarnessDocument document)
        {
        }

        /// <summary>
        /// Returns false and changes nothing when the old path is not in the project. On success
        /// the existing builder moves to the new key so its state survives the rename, and the
        /// callback fires only in this case.
        /// </summary>
        public bool DocumentRenamed(string oldDocumentFilePath, string newDocumentFilePath)
        {
            var document = Project.GetDocumentByFilePath(oldDocumentFilePath);

            bool success = (document != null);
            if (success)
            {
                Project.UpdateSchematicPathAndName(oldDocumentFilePath, newDocumentFilePath);
                HarnessDocumentBuilder builder = RemoveDocumentBuilder(oldDocumentFilePath);
                if (builder != null)
                {
                    // Add it with the new name.
                    DocumentBuilders[newDocumentFilePath] = builder;
                }
                ProjectChangedEvent?.Invoke(Project.ProjectFilePath, "PCW.DocumentRenamed");
            }

            return success;
        }

        /// <summary>
        /// Returns null when no builder is registered under the path, so callers can treat a
        /// missing builder as an ordinary case.
        /// </summary>
        private HarnessDocumentBuilder RemoveDocumentBuilder(string documentFilePath)
        {
            if (DocumentBuilders.TryRemove(documentFilePath, out var removedBuilder))
            {
                return removedBuilder;
            }
            return null;
        }

        public void DocumentAdded(string documentFilePath, HarnessDocumentState state)
        {
        }

        public void DocumentSaved(string documentFilePath)
        {
        }

        public (Melnotro.Sch.Interfaces.Objects.Harness.ISchDataHarnessDocument DataDocument,
            Melnotro.Sch.Interfaces.Design.HarnessDocumentState DocumentState) DocumentRemoved(string documentFilePath)
        {
            // The builder is dropped even if the project has no such document.
            RemoveDocumentBuilder(documentFilePath);

            HarnessDocument document = Project.GetDocumentByFilePath(documentFilePath);
            if (document == null)
            {
                // With no document, the state half is the enum's zero value.
                return (null, default(HarnessDocumentState));
            }

            // The data object and state are read after removal from the project and returned to
            // the caller.
            Project.RemoveSchematic(document);
            return (document.DataObject, document.State);
        }

        public void DocumentClosed(string documentFilePath, bool hadAnyUnsavedChanges)
        {
            // Nothing happens unless a builder exists and its document is not already closed.
            if (DocumentBuilders.TryGetValue(documentFilePath, out HarnessDocumentBuilder builder))
            {
                HarnessDocument document = builder.GetDocument();
                if (document.State != HarnessDocumentState.IsClosed)
                {
                    // Makes a document closed
                    DocumentClosedInternal(documentFilePath, document, hadAnyUnsavedChanges);
                }
            }
        }

        public bool IsDocumentRebuildNeeded(string documentFilePath)
        {
            // Remove returns true only if the path was present, so checking also clears the flag,
            // and a second call for the same path returns false.
            return DocumentsToRebuildPaths.Remove(documentFilePath);
        }

        public void ProcessObjects(ProcessAction processAction)
        {
            HarnessDocumentBuilder harnessDocumentBuilder =
                GetDocumentBuilder(processAction.DocumentFullPath);
            if (harnessDocumentBuilder == null)
            {
                // A missing builder drops the action; the error is logged only outside no-GUI
                // mode.
                if (!IoCProvider.Resolve<IGlobalSettingsProvider>().GlobalSettings.IsNoGUIMode())
                {
                    Logger.Error("(V{0}) Missing harness schematic builder {1}", Project.Version,
                        processAction.DocumentFullPath);
                }

                return;
            }

            harnessDocumentBuilder.ProcessObjects(processAction);
        }

        public HarnessDocumentBuilder GetDocumentBuilder(string documentFilePath)
        {
            // ConcurrentDictionary throws on a null key, so a null path is answered with null
            // before the lookup.
            if(documentFilePath == null)
            {
                return null;
            }
            if (DocumentBuilders.TryGetValue(documentFilePath, out HarnessDocumentBuilder builder))
            {
                return builder;
            }
            return null;
        }

        public void RestoreDocumentContent(string documentFilePath, ISchDataHarnessDocument dataDocument)
        {
            // Needs a builder already registered for the path; its document's state is carried
            // into the rebuilt builder, while the new data document replaces the old content.
            HarnessDocument entry = RemoveDocumentBuilder(documentFilePath).GetDocument();

            // Recreate the schematic builder and build from the new schematic document.
            GetOrCreateSchematicBuilder(documentFilePath, dataDocument, entry.State);
        }

        public void DocumentLoading(string documentFilePath, ISchDataHarnessDocument dataDocument,
            HarnessDocumentState documentState)
        {
            // When loading we always rebuild the entire document - remove any existing builder.
            RemoveDocumentBuilder(documentFilePath);

            HarnessDocumentBuilder builder = GetOrCreateSchematicBuilder(documentFilePath, dataDocument, documentState);
            builder?.GetDocument();
        }

        private void DocumentClosedInternal(string documentFilePath, HarnessDocument document,
            bool hadAnyUnsavedChanges)
        {
            // The state becomes closed only when there were no unsaved changes and the data object
            // is the concrete SchDataHarnessDocument; otherwise it is left unchanged.
            bool needsClose = (!hadAnyUnsavedChanges) && document.DataObject is SchDataHarnessDocument;
            if (needsClose)
            {
                document.State = HarnessDocumentState.IsClosed;
            }
        }


        public void Load(Action onComplete = null, Action onCancel = null)
        {
        }

        /// <summary>
        /// An existing builder is returned as is, and dataDocument and documentState are then
        /// ignored. A new builder is built before it is registered, and if the factory returns null
        /// nothing is stored and null is returned.
        /// </summary>
        public HarnessDocumentBuilder GetOrCreateSchematicBuilder(string documentFilePath, ISchDataHarnessDocument dataDocument, HarnessDocumentState documentState)
        {
            if (documentFilePath == null || dataDocument == null)
            {
                Logger.Error("(V{1}) Unable to get model builder for documentFilePath:{0}", documentFilePath, Project.Version);

                return null;
            }

            if (!DocumentBuilders.TryGetValue(documentFilePath, out HarnessDocumentBuilder builder))
            {
                builder = HarnessDocumentBuilderFactory.CreateBuilder(dataDocument);
                if (builder != null)
                {
                    builder.Build(documentFilePath, documentState);
                    DocumentBuilders.TryAdd(documentFilePath, builder);
                }
            }

            return builder;
        }
    }
}
