/*
 * Queues document views whose display needs refreshing, in two case-insensitive sets. One set is
 * for a light graphical invalidation, and the other is for a full display update.
 * AddDocumentsViewsToUpdate fills the sets and RemoveDocumentViewToUpdate drops a view from both.
 * UpdateDocumentViewIfRequired takes a view out and runs the update it needs, with a queued
 * complex update taking precedence over a simple one. All three methods share one lock, and the
 * update itself runs while the lock is held.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.Base.Utils;
using SCHInterfaces;
using NLog;

namespace Melnotro.Sch.Compilation.Compiler
{
    public class DocumentsViewsUpdater
    {
        /// <summary>
        /// Maps a document path to its sheet. When it returns null, no update is done for that
        /// path.
        /// </summary>
        private readonly Func<string, ISheet> sheetsProvider;
        /// <summary>
        /// Paths ignore letter case, so a path queued in one case matches the same path written in
        /// another.
        /// </summary>
        private readonly HashSet<string> documentsViewsToSimpleUpdate = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> documentsViewsToComplexUpdate = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly object documentsViewsToUpdateSyncObject = new object();

        public DocumentsViewsUpdater(Func<string,ISheet> sheetsProvider)
        {
            this.sheetsProvider = sheetsProvider;
        }

        /// <summary>
        /// If difference between graphical object and compilation layer objects contains only a few objects(simple update will be enough) simpleUpdate must be true. Otherwise simpleUpdate should be false.
        /// </summary>
        public void AddDocumentsViewsToUpdate(IEnumerable<string> documentsViewsToAdd, bool simpleUpdate)
        {
            lock (documentsViewsToUpdateSyncObject)
            {
                if(simpleUpdate)
                {
                    // A view may be in both sets at once. This is settled when it is updated.
                    documentsViewsToSimpleUpdate.AddRange(documentsViewsToAdd);
                }
                else
                {
                    documentsViewsToComplexUpdate.AddRange(documentsViewsToAdd);
                }
            }
        }

        public void RemoveDocumentViewToUpdate(string documentViewToRemove)
        {
            lock (documentsViewsToUpdateSyncObject)
            {
                documentsViewsToSimpleUpdate.Remove(documentViewToRemove);
                documentsViewsToComplexUpdate.Remove(documentViewToRemove);
            }
        }

        public void UpdateDocumentViewIfRequired(string documentViewToUpdate)
        {
            lock (documentsViewsToUpdateSyncObject)
            {
                // When a view is in both sets, it is removed from both and only the complex update
                // runs. A view in neither set is left untouched.
                if (documentsViewsToComplexUpdate.Remove(documentViewToUpdate))
                {
                    documentsViewsToSimpleUpdate.Remove(documentViewToUpdate);
                    UpdateDocumentViewComplex(documentViewToUpdate);
                }
                else if (documentsViewsToSimpleUpdate.Remove(documentViewToUpdate))
                {
                    UpdateDocumentViewSimple(documentViewToUpdate);
                }
            }
        }

        private void UpdateDocumentViewSimple(string documentViewToUpdate)
        {
            Logger.Trace("DocumentsViewsUpdater.UpdateDocumentViewSimple (DocumentViewToUpdate:{0})", documentViewToUpdate);
            // A null sheet means there is nothing to invalidate.
            sheetsProvider(documentViewToUpdate)?.GraphicallyInvalidate();
        }

        private void UpdateDocumentViewComplex(string documentViewToUpdate)
        {
            Logger.Trace("DocumentsViewsUpdater.UpdateDocumentViewComplex (DocumentViewToUpdate:{0})", documentViewToUpdate);
            var sheet = sheetsProvider(documentViewToUpdate);
            if (sheet != null)
            {
                // The view state comes from the host client. The document is fetched by path and
                // its "SchGraphicalEditor" view is taken, and each wrapper is disposed when its
                // using block ends.
                var client = DXP.GlobalVars.Client;
                using (var serverDocument = new Melnotro.Sch.Base.Utils.ComWrapperExt<RT_ClientServerInterface.IServerDocument>(
                    client.GetDocumentByPath(documentViewToUpdate), client, false))
                {
                    using (var gov = new Melnotro.Sch.Base.Utils.ComWrapperExt<RT_ClientServerInterface.IServerDocumentView>(
                        serverDocument.Value?.GetViewByName("SchGraphicalEditor"), serverDocument.Value, false))
                    {
                        // If the document or view is missing, or the view is not the schematic
                        // graphical view interface, nothing is updated.
                        if(gov.Value is ISCH_GraphicalViewInterface govInterface)
                        {
                            string physicalSheetName = govInterface.GetState_PhysicalSheetName();
                            // An empty physical sheet name means the view shows the logical sheet.
                            // Otherwise the display is updated for the named physical sheet.
                            if (string.IsNullOrEmpty(physicalSheetName))
                            {
                                sheet.UpdateDisplayForLogicalSheet();
                            }
                            else
                            {
                                sheet.UpdateDisplayForChangedPhysicalSheet(physicalSheetName);
                            }
                        }
                    }
                }
            }
        }

        private static readonly Logger Logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
