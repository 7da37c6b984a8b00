/*
 * Turns host notifications into calls on a single HarnessChangesWatcher. Initialize registers the
 * core with the client. HandleNotification then drops notifications after shutdown and for
 * documents in the recovery folder, and passes the rest to HandleDocumentNotification. That method
 * checks the file kind and whether the owning project is supported before it forwards each code. A
 * removing-document notification stores the removed sheet and its state, and a later add-document
 * notification for the same file name reattaches them. Server documents created by kind get the
 * stored helper and the same watcher instance.
 */
using Melnotro.Sch.Base.Cache;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Interfaces.Compilation;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Objects.Harness;
using NLog;
using System;
using DXP;
using SCHInterfaces;
using RT_Workspace;
using RT_ClientServerInterface;
using RT_SchDataModel;

namespace Melnotro.Har.Core
{
    public class HarnessCore : IHarnessCore, INotificationHandler
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public HarnessCore()
        {
        }

        /// <summary>
        /// Only the two exact kind strings are recognised; the match is case-sensitive and any
        /// other kind returns null. Both document types receive the helper stored at this moment,
        /// which is null if SetHelper has not been called yet.
        /// </summary>
        public IServerDocument CreateDocumentByKind(IServerModule serverModule, string kind, string fileName)
        {
            switch (kind)
            {
                case "HarnessWiringDiagram":
                    return new WiringDiagram.HarnessWiringDiagramServerDocument(serverModule, HarnessHelper, HarnessChangesWatcher, kind, fileName);
                case "HarnessLayoutDrawing":
                    return new LayoutDrawing.HarnessLayoutDrawingServerDocument(serverModule, HarnessHelper, HarnessChangesWatcher, kind, fileName);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Documents created earlier keep the helper they were given, so this must run before
        /// CreateDocumentByKind for new documents to see it.
        /// </summary>
        public void SetHelper(IHarnessCoreHelper helper)
        {
            HarnessHelper = helper;
        }

        /// <summary>
        /// The watcher is a get-only property set once, so every call returns the same instance.
        /// </summary>
        public object GetChangesWatcher()
        {
            return HarnessChangesWatcher;
        }

        /// <summary>
        /// Notifications only reach HandleNotification after this registration.
        /// </summary>
        public void Initialize()
        {
            GlobalVars.Client.RegisterNotificationHandler(this);
        }

        public void HandleNotification(INotification notification)
        {
            // Once the shutdown view notification has set this flag, every later notification is
            // ignored, including any that were already queued before unregistering.
            if (ShutDownProcess)
            {
                return;
            }

            try
            {
                if (notification is IViewNotification viewNotification)
                {
                    Logger.Debug("ViewNotification: code: {0} '{1}'", viewNotification.GetCode(), NotificationCode.ViewNotificationCode.ToString(viewNotification.GetCode()));
                    HandleViewNotification(viewNotification);
                }
                else if (notification is IDocumentNotification documentNotification)
                {
                    // The wrapper is disposed when this branch's scope ends, after the document
                    // has been handled.
                    using var serverDocumentWrapper = new ComWrapperExt<IServerDocument>(documentNotification.GetServerDocument(), documentNotification);
                    var notificationName = NotificationCode.DocumentNotificationCode.ToString(documentNotification.GetCode());
                    // A document notification without a server document is dropped without any
                    // logging.
                    if (serverDocumentWrapper.Value != null)
                    {
                        var currentFileNameAtNotification = serverDocumentWrapper.Value.GetFileName();

                        // This filter avoids processing notifications for documents located in the recovery folder.
                        string recoveryPath = IoCProvider.Resolve<IGlobalSettingsProvider>().GlobalSettings.GetDefaultRecoveryPath()?.TrimEnd('\\');
                        // Trailing backslashes are trimmed on both sides so "C:\R\" and "C:\R"
                        // compare equal. A null recovery path never equals these non-null
                        // directories, so in that case nothing is filtered.
                        string currentFileNamePath = (PathHelper.GetDirectoryName(currentFileNameAtNotification)).TrimEnd('\\');
                        string sourceFileNamePath = (PathHelper.GetDirectoryName(documentNotification.GetFileName())).TrimEnd('\\');
                        // The notification is skipped if either the current file or the file named
                        // in the notification lies in the recovery folder.
                        if (!(string.Equals(recoveryPath, currentFileNamePath, StringComparison.OrdinalIgnoreCase) || string.Equals(recoveryPath, sourceFileNamePath, StringComparison.OrdinalIgnoreCase)))
                        {
                            if (GlobalVars.DXPWorkSpace != null)
                            {
                                // The project is read from the reference cache here and is used
                                // for logging only.
                                Logger.Debug("DocumentNotification: code: {0} '{1}', fileName: {2}, {3}, prj:{4}", documentNotification.GetCode(), notificationName, currentFileNameAtNotification, documentNotification.GetFileName(), ProjectFullPathFromCache(currentFileNameAtNotification));
                            }

                            // The current file name is passed as fileName and the notification's
                            // own name as oldFileName. For renames these differ, and for some
                            // codes the pair carries a project and a document instead.
                            HandleDocumentNotification(documentNotification, currentFileNameAtNotification, documentNotification.GetFileName(), serverDocumentWrapper.Value);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is logged as fatal and rethrown, so the host still receives it.
                Logger.Fatal(e, "Notification handler problem");
                throw;
            }
        }

        #region View Notifications

        private void HandleViewNotification(IViewNotification viewNotification)
        {
            switch (viewNotification.GetCode())
            {
                case (int)NotificationCode.ViewNotificationCode.eShutdownProcess:
                    {
                        // The flag is set before unregistering, so handling stops even if other
                        // notifications are still delivered.
                        ShutDownProcess = true;
                        GlobalVars.Client.UnregisterNotificationHandler(this);
                        break;
                    }
            }
        }

        #endregion

        #region Document Notification       

        private void HandleDocumentNotification(IDocumentNotification documentNotification, string fileName, string oldFileName, IServerDocument srvDocument)
        {
            // Project-level codes require a harness project file. Document-level codes require a
            // harness document whose resolved project is supported, and a document outside any
            // project resolves to "Free Documents".
            switch (documentNotification.GetCode())
            {
                case (int)NotificationCode.DocumentNotificationCode.eOpening:
                    {
                        if (!fileName.IsHarnessProjectFile()) { break; }
                        HarnessChangesWatcher.ProjectOpening(fileName);
                        break;
                    }

                case (int)NotificationCode.DocumentNotificationCode.eOpeningDocument:
                    {
                        if (!fileName.IsHarnessDocument()) { break; }
                        string projectFullPath = ProjectFullPath(fileName);
                        if (!IsSupportedProject(projectFullPath)) { break; }
                        HarnessChangesWatcher.DocumentOpening(projectFullPath, fileName);
                        break;
                    }

                case (int)NotificationCode.DocumentNotificationCode.eClosing:
                    {
                        if (!fileName.IsHarnessProjectFile()) { break; }
                        HarnessChangesWatcher.ProjectClosed(fileName, true);
                        break;
                    }

                case (int)NotificationCode.DocumentNotificationCode.eClosingDocument:
                    {
                        if (!fileName.IsHarnessDocument()) { break; }
                        string projectFullPath = ProjectFullPath(fileName);
                        if (!IsSupportedProject(projectFullPath)) { break; }
                        // The modified flag tells the watcher whether the document had unsaved
                        // changes when it closed.
                        HarnessChangesWatcher.DocumentClosed(projectFullPath, fileName, srvDocument.GetModified());
                        break;
                    }

                case (int)NotificationCode.DocumentNotificationCode.eCompilationFinished:
                    {
                        if (!fileName.IsHarnessProjectFile()) { break; }
                        HarnessChangesWatcher.ProjectCompiled(fileName);
                        break;
                    }

                case (int)NotificationCode.DocumentNotificationCode.eViewOpen:
                    {
                        if (!fileName.IsHarnessDocument()) { break; }
                        HarnessChangesWatcher.DocumentActivate(fileName);
                        break;
                    }

                case (int)NotificationCode.DocumentNotificationCode.eViewClose:
                    {
                        if (!fileName.IsHarnessProjectFile()) { break; }
                        HarnessChangesWatcher.ProjectActivate(fileName);
                        break;
                    }

                case (int)NotificationCode.DocumentNotificationCode.eViewTabClose:
                    {
                        if (!fileName.IsHarnessProjectFile()) { break; }
                        HarnessChangesWatcher.ProjectSettingsChanged(fileName);
                        break;
                    }

                // eReload is forwarded the same way as eViewTabClose: as a settings change for a
                // harness project file.
                case (int)NotificationCode.DocumentNotificationCode.eReload:
                    {
                        if (!fileName.IsHarnessProjectFile()) { break; }
                        HarnessChangesWatcher.ProjectSettingsChanged(fileName);
                        break;
                    }

                case (int)NotificationCode.DocumentNotificationCode.eRenameDocument:
                    {
                        // There is no file-kind check here because RenameDocument does its own. A
                        // null project makes it resolve the project from the new path.
                        RenameDocument(oldFileName, fileName, null);
                        break;
                    }

                case (int)NotificationCode.DocumentNotificationCode.eSaveDocument:
                    {
                        if (!fileName.IsHarnessDocument()) { break; }
                        HarnessChangesWatcher.DocumentSaved(fileName);
                        break;
                    }

                case (int)NotificationCode.DocumentNotificationCode.eRefresh:
                    {
                        // fileName is tested directly as a project path, so free-documents
                        // projects pass as well as harness projects.
                        if (IsSupportedProject(fileName))
                        {
                            HarnessChangesWatcher.ProjectImportFinished(fileName);
                        }
                        break;
                    }

                case (int)NotificationCode.DocumentNotificationCode.eMakeProject:
                    {
                        if (IsSupportedProject(fileName))
                        {
                            HarnessChangesWatcher.ProjectImportStarted(fileName);
                        }
                        break;
                    }

                case (int)NotificationCode.DocumentNotificationCode.eProjectOptionsChanged:
                    {
                        if (fileName.IsHarnessProjectFile())
                        {
                            HarnessChangesWatcher.ProjectManagedParametersChanged(fileName);
                        }
                        break;
                    }

                case (int)NotificationCode.DocumentNotificationCode.eAddDocument:
                    {
                        // This only acts when the added file is the sheet last removed, compared
                        // without case, which lets a removed sheet keep its loaded data. If the
                        // project is not supported, the method breaks before clearing the stored
                        // sheet, so the sheet stays stored.
                        if (!fileName.IsHarnessDocument() || LastRemovedSheet == null || !string.Equals(LastRemovedSheetFileName, fileName, StringComparison.OrdinalIgnoreCase)) { break; }
                        string projectFullPath = ProjectFullPath(fileName);

                        if (!IsSupportedProject(projectFullPath)) { break; }
                        AttachLoadedDocumentToProject(projectFullPath, fileName, LastRemovedSheet, LastRemovedSheetState);
                        LastRemovedSheet = null;
                        break;
                    }

                case (int)NotificationCode.DocumentNotificationCode.eAddExistingDocument:
                    {
                        // In this case fileName is treated as the project path and oldFileName as
                        // the document path.
                        AddExistingDocumentToProject(fileName, oldFileName);
                        break;
                    }

                case (int)NotificationCode.DocumentNotificationCode.eRemovingDocument:
                    {
                        if (!fileName.IsHarnessDocument()) { break; }
                        string projectFullPath = ProjectFullPath(fileName);
                        if (!IsSupportedProject(projectFullPath)) { break; }
                        (LastRemovedSheet, LastRemovedSheetState) = HarnessChangesWatcher.DocumentRemoved(projectFullPath, fileName);
                        LastRemovedSheetFileName = fileName;
                        break;
                    }

                case (int)NotificationCode.DocumentNotificationCode.eRemovedDocument:
                    {
                        // Here fileName is the project and oldFileName the library being removed.
                        // Only schematic, database and integrated libraries are forwarded.
                        if ((IsSupportedProject(fileName)) && (oldFileName.IsSchLibraryFile() || oldFileName.IsDbLibraryFile() || oldFileName.IsIntegratedLibrary()))
                        {
                            HarnessChangesWatcher.LibraryRemoved(fileName, oldFileName);
                        }
                        break;
                    }

                case (int)NotificationCode.DocumentNotificationCode.eReOrganizeDocuments:
                    {
                        if (!fileName.IsHarnessProjectFile()) { break; }
                        HarnessChangesWatcher.ProjectDocumentsOrderChanged(fileName);
                        break;
                    }

                default:
                    break;
            }
        }

        private bool IsSupportedProject(string projectFullPath)
        {
            // The path is normalised by ManageProjectPath before the check. Harness project files
            // and the free-documents project both count as supported.
            projectFullPath = PathHelper.ManageProjectPath(projectFullPath);

            return projectFullPath.IsHarnessProjectFile() || projectFullPath.IsFreeDocumentsProject();
        }

        /// <summary>
        /// The document is looked up in the workspace and its project path is returned. A missing
        /// workspace, an unknown document or an empty project path all fall back to "Free
        /// Documents".
        /// </summary>
        private string ProjectFullPath(string schFilePath)
        {
            var workspace = IoCProvider.ResolveOptional<IWorkspace>();
            using var docW = new ComWrapperExt<IDocument>(workspace?.DM_GetDocumentFromPath(schFilePath), workspace);
            if (docW.Value != null)
            {
                IProject project = docW.Value.DM_Project();
                // For a DDM object the project is not passed to the wrapper, though its path is
                // still read through project below.
                IProject ownedProject = docW.Value.DM_IsDDMObject() ? null : project;
                using var projectW = new ComWrapperExt<IProject>(ownedProject, ownedProject == null ? null : docW.Value, false);
                string projectPath = project?.DM_ProjectFullPath();
                if (!string.IsNullOrEmpty(projectPath))
                {
                    return projectPath;
                }
            }
            return "Free Documents";
        }

        private void RenameDocument(string oldFullPath, string newFullPath, string projectFullPath = null)
        {
            // Only harness documents are renamed in the watcher; other files are ignored.
            if (newFullPath.IsHarnessDocument())
            {
                if (projectFullPath == null)
                {
                    projectFullPath = ProjectFullPath(newFullPath);
                }

                if (IsSupportedProject(projectFullPath))
                {
                    HarnessChangesWatcher.DocumentNameChanging(projectFullPath, oldFullPath, newFullPath);
                }
            }
        }

        private void AddExistingDocumentToProject(string projectFullPath, string documentFullPath)
        {
            // The project is checked first, so documents and libraries added to an unsupported
            // project are both ignored.
            if (!IsSupportedProject(projectFullPath)) { return; }

            if (documentFullPath.IsHarnessDocument())
            {
                // A document that was open as a free document is first taken out of "Free
                // Documents". Its loaded data, if any, then moves with it to the target project.
                var oldDocumentData = HarnessChangesWatcher.DocumentRemoved("Free Documents", documentFullPath);
                // A null sheet means the watcher held nothing under "Free Documents", so the
                // document is added as new.
                if (oldDocumentData.Item1 != null)
                {
                    AttachLoadedDocumentToProject(projectFullPath, documentFullPath, oldDocumentData.Item1, oldDocumentData.Item2);
                }
                else
                {
                    HarnessChangesWatcher.DocumentAdded(projectFullPath, documentFullPath);
                }
            }
            else if (documentFullPath.IsSchLibraryFile() || documentFullPath.IsDbLibraryFile() || documentFullPath.IsIntegratedLibrary())
            {
                HarnessChangesWatcher.LibraryAdded(projectFullPath, documentFullPath);
            }
        }

        private void AttachLoadedDocumentToProject(string projectFullPath, string documentFullPath, ISchDataHarnessDocument loadedSheet, HarnessDocumentState loadedSheetState)
        {
            HarnessChangesWatcher.DocumentLoading(projectFullPath, documentFullPath, loadedSheet, loadedSheetState);
        }

        /// <summary>
        /// Uses the project reference cache instead of the workspace. A null or empty result gives
        /// "Free Documents".
        /// </summary>
        private string ProjectFullPathFromCache(string schFilePath)
        {
            string projectFullPath = IoCProvider.Resolve<IProjectReference>().FindProject(schFilePath);
            if (!string.IsNullOrEmpty(projectFullPath))
            {
                return projectFullPath;
            }

            return "Free Documents";
        }

        #endregion

        #region INotificationHandler.Helpers

        /// <summary>
        /// This flag is set only by the shutdown view notification and is never reset.
        /// </summary>
        private bool ShutDownProcess { get; set; } = false;

        /// <summary>
        /// The sheet, its state and its file name are set together on removal. Only the sheet is
        /// cleared after a successful reattach.
        /// </summary>
        private ISchDataHarnessDocument LastRemovedSheet { get; set; } = null;

        private HarnessDocumentState LastRemovedSheetState { get; set; }

        private string LastRemovedSheetFileName { get; set; } = null;

        #endregion

        public object CreateHarnessUtils()
        {
            // The utilities object is created on the first call and reused afterwards.
            return harnessUtils ?? (harnessUtils = new HarnessUtils());
        }

      private IHarnessUtils harnessUtils;

        #region Private Members

        private IHarnessCoreHelper HarnessHelper { get; set; }
        
        /// <summary>
        /// One watcher is shared by notification handling and by every server document created
        /// here.
        /// </summary>
        private HarnessChangesWatcher HarnessChangesWatcher { get; } = new HarnessChangesWatcher();
        
        #endregion
    }

    public class HarnessUtils : IHarnessUtils
    {
        #region IHarnessUtils Members

        public IHarnessSaveLoadUtils SaveLoadUtils()
        {
            // Returns the shared instance from the base library instead of a new object.
            return Base.HarnessSaveLoadUtils.Instance;
        }

        /// <summary>The harness data-model queries (bundle contents, compound wires) that the schematic server offers.</summary>
        public IHarnessDataModelUtils DataModelUtils()
        {
            // The result is null when there is no client or when the "SCH" module does not
            // implement this interface, because the as-cast yields null.
            return GlobalVars.Client?.GetServerModuleByName("SCH") as IHarnessDataModelUtils;
        }

        #endregion
    }
}
