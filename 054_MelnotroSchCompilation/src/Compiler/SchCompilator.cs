/*
 * Turns host-application notifications into calls on a dynamic schematic compiler, and passes
 * compilation results on to registered observers. The single instance sets up logging, registers
 * itself with the client as a notification handler, runs Init and registers the free-documents
 * project with the compiler. HandleNotification sorts each incoming notification by kind and by
 * code, and then calls the compiler resolved from the IoC container. The observers dictionary is
 * keyed by project path, and its empty key holds observers that receive updates for every project.
 * Both Notify overloads queue their work on the scheduler of the synchronization context and
 * return at once. Two pieces of state connect separate calls: the shutdown flag, and the
 * removed-sheet fields that carry a sheet from DocumentRemovingFromProject to
 * DocumentRemovedFromProject.
 */
using Melnotro.CrashReport;
using Melnotro.Edp.Classes.Utils;
using Melnotro.Sch.Base;
using Melnotro.Sch.Base.Cache;
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.Log;
using Melnotro.Sch.Core;
using Melnotro.Sch.Core.Debug;
using Melnotro.Sch.Core.InterfaceProviders;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Interfaces.Compilation;
using Melnotro.Sch.Interfaces.Core;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Interfaces.Verification;
using DXP;
using EDP;
using NLog;
using LogManager = Melnotro.Sch.Compilation.Log.LogManager;
using GlobalVars = DXP.GlobalVars;
using RT_ClientServerInterface;
using RT_ProductFeatureInterfaces;
using RT_Workspace;
using SCHInterfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Melnotro.Sch.Compilation.Compiler
{
    public sealed class SchCompilator : ISchCompilator, ISchCompilatorExt, IUDMModelChangeNotifier, INotificationHandler
    {
        /// <summary>
        /// Class logger from NLog, separate from the aliased LogManager, which is the compilation
        /// log manager set up first in the constructor and finished at shutdown.
        /// </summary>
        private static readonly Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Project path to observers, compared without regard to case. The empty-string key holds
        /// observers registered with no project, and Notify calls them after the project-specific
        /// ones. Lists are created on first registration and stay in the dictionary even after
        /// UnregisterObserver empties them.
        /// </summary>
        private readonly Dictionary<string, List<CompilationObserver>> observers =
            new Dictionary<string, List<CompilationObserver>>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Last observer id handed out; it starts at 0, so the first id returned is 1.
        /// </summary>
        private int observerId;
        /// <summary>
        /// Becomes true on kShutDownProcess and is never reset; from then on HandleNotification
        /// ignores every notification.
        /// </summary>
        private bool shutDownProcess;
        /// <summary>
        /// Set only by ApplicationStarted and read by IsApplicationStarted.
        /// </summary>
        private bool applicationStarted;

        /// <summary>
        /// These three fields carry the result of DocumentRemoved from a
        /// DocumentRemovingFromProject notification to the following DocumentRemovedFromProject,
        /// where the sheet is passed to DocumentLoading for the project the document now belongs
        /// to. Only the sheet is cleared after that hand-off; the state and flag keep their old
        /// values but are read only while the sheet is non-null.
        /// </summary>
        private ISchDataSheet lastRemovedSheet;
        private SchematicDataState lastRemovedSheetState;
        private bool lastRemovedSheetIsDeviceSheet;

        /// <summary>
        /// Created eagerly by the static initializer; the constructor is private, so this is the
        /// only instance.
        /// </summary>
        public static SchCompilator Instance { get; } = new SchCompilator();
        /// <summary>
        /// Log setup comes first so later steps can log. The handler is registered with the client
        /// before Init runs, so notifications can reach HandleNotification from this point on. The
        /// free-documents project is registered last, after Init has had a chance to set up the
        /// container services.
        /// </summary>
        private SchCompilator()
        {
            LogManager.Init();
            LogBugFixExecutor.Run();

            AppContext.Init(this);
            DebugAdapter.Instance.Init();

            GlobalVars.Client.RegisterNotificationHandler(this);

            Init();
            InitFreeDocumentsProject();
        }

        /// <summary>
        /// Can run several times: from the constructor, on kApplicationStarted, on
        /// kProjectWindowAcquired and when the SCH module loads. The settings and model-type
        /// services are initialised only when the synchronization context's Init returns true.
        /// </summary>
        private void Init()
        {
            if (IoCProvider.Resolve<ISynchronizationContext>().Init())
            {
                IoCProvider.Resolve<IGlobalSettingsProvider>().Init();
                IoCProvider.Resolve<IModelTypesProvider>().Init();
                // The results of these three Resolve calls are discarded, so they matter only for
                // whatever effect resolving has in the container.
                IoCProvider.Resolve<IStringSizeCalculator>();
                IoCProvider.Resolve<ISchematicFeatures>();
                IoCProvider.Resolve<ISystemFeatures>();
                EDP.Utils.MMAccuracy(0d);
            }
        }

        /// <summary>
        /// If no workspace is registered, or it has no free-documents project, nothing is mapped.
        /// Otherwise the fixed PathHelper.FreeDocumentsProject path is bound to that project on the
        /// compiler.
        /// </summary>
        private void InitFreeDocumentsProject()
        {
            var silenceProject = IoCProvider.ResolveOptional<IWorkspace>()?.DM_FreeDocumentsProject();
            if (silenceProject != null)
            {
                SetOriginalProject(PathHelper.FreeDocumentsProject, silenceProject);
            }
        }

        /// <summary>
        /// The flag is set before the usage report, so IsApplicationStarted returns true even when
        /// the schematic server does not implement IPreferences.
        /// </summary>
        private void ApplicationStarted()
        {
            applicationStarted = true;
            if (ApplicationUtils.GetSchServer() is IPreferences preferences)
            {
                preferences.ReportUsageStatistics();
            }
        }

        /// <summary>
        /// Resolved again on each call. Callers view the result as ISchDynamicCompilator or
        /// DynamicCompilerChangesWatcher as needed.
        /// </summary>
        private ISchDynamicCompilatorExt GetDynamicCompilatorInternal()
        {
            return IoCProvider.Resolve<ISchDynamicCompilatorExt>();
        }

        /// <summary>
        /// Exposes the same compiler instance as a plain object.
        /// </summary>
        public object GetDynamicCompilator()
        {
            return GetDynamicCompilatorInternal();
        }

        /// <summary>
        /// Forwards to the compiler through its ISchDynamicCompilator view.
        /// </summary>
        public IDDMProject GetDDMProject(string projectFullPath)
        {
            return (GetDynamicCompilatorInternal() as ISchDynamicCompilator).GetDDMProject(projectFullPath);
        }

        /// <summary>
        /// Forwards to the compiler, which binds the project path to the given project;
        /// InitFreeDocumentsProject also uses this.
        /// </summary>
        public void SetOriginalProject(string argProjectFullPath, IProject argOrgProject)
        {
            (GetDynamicCompilatorInternal() as ISchDynamicCompilator).SetOriginalProject(argProjectFullPath, argOrgProject);
        }

        /// <summary>
        /// Forwards to the compiler's ISchDynamicCompilator view and returns its helper as an
        /// object.
        /// </summary>
        public object GetIDMObjectHelper()
        {
            return (GetDynamicCompilatorInternal() as ISchDynamicCompilator).GetIDMObjectHelper();
        }

        /// <summary>
        /// Returns the DataModelUtils singleton directly, not through the compiler.
        /// </summary>
        public object GetSchDataModelUtils()
        {
            return DataModelUtils.Instance;
        }

        /// <summary>
        /// Interlocked keeps ids unique when registrations run on different threads. After
        /// int.MaxValue the counter wraps to int.MinValue.
        /// </summary>
        private int NewObserverId()
        {
            return Interlocked.Increment(ref observerId);
        }

        /// <summary>
        /// Registers with an empty project path, which makes the observer receive notifications for
        /// every project.
        /// </summary>
        public int RegisterObserver(IDDMObserver observer, ref TWorkspaceObjectIdSet objectTypes,
            TUdmClient clientId)
        {
            return RegisterObserver(observer, ref objectTypes, clientId, string.Empty);
        }

        /// <summary>
        /// A null path is treated as empty. The object types are copied into a new list here, so
        /// later changes to objectTypes do not affect this registration. Registering the same
        /// observer twice creates two entries with different ids, and both are called.
        /// </summary>
        public int RegisterObserver(IDDMObserver observer, ref TWorkspaceObjectIdSet objectTypes, 
            TUdmClient clientId, string projectPath)
        {
            projectPath = projectPath ?? string.Empty;

            Logger.Info("Observer registered {0}: '{1}'", clientId, projectPath);

            CompilationObserver ddmObserver = new CompilationObserver(
                NewObserverId(), observer, new List<TWorkspaceObjectId>(objectTypes.GetValues()), clientId);
            // Creates the list for this path on first use and adds it to the dictionary in the
            // same statement.
            if (!observers.TryGetValue(projectPath, out List<CompilationObserver> projectObservers))
            {
                this.observers.Add(projectPath, projectObservers = new List<CompilationObserver>());
            }

            projectObservers.Add(ddmObserver);

            return ddmObserver.Id;
        }

        /// <summary>
        /// Searches every project's list and removes the first entry with the id, releasing its COM
        /// observer before removal. An unknown id does nothing.
        /// </summary>
        public void UnregisterObserver(int id)
        {
            foreach (List<CompilationObserver> projectObservers in observers.Values)
            {
                int observerIndex = projectObservers.FindIndex(observer => observer.Id == id);
                if (observerIndex != -1)
                {
                    Logger.Info("Observer unregistered {0}", projectObservers[observerIndex].ClientId);
                    projectObservers[observerIndex].Observer.ReleaseComObject();
                    projectObservers.RemoveAt(observerIndex);
                    return;
                }
            }
        }

        /// <summary>
        /// This method and the three below pass the caller's text straight to the class logger at
        /// the matching level.
        /// </summary>
        public void LogInfo(string argInfo)
        {
            Logger.Info(argInfo);
        }

        public void LogWarn(string argWarn)
        {
            Logger.Warn(argWarn);
        }

        public void LogError(string argError)
        {
            Logger.Error(argError);
        }

        public void LogDebug(string argDebug)
        {
            Logger.Debug(argDebug);
        }

        public IDMObject GetDMObject(IntPtr argObjectAddress, string argProjectFullPath)
        {
            return null;
        }

        /// <summary>
        /// Forwards to ICompilationController. While a project is suspended, the
        /// compiled-notification overload of Notify exits early.
        /// </summary>
        public bool SuspendContinuousCompilation(string projectFullPath)
        {
            return IoCProvider.Resolve<ICompilationController>().SuspendCompilation(projectFullPath);
        }

        /// <summary>
        /// Counterpart to SuspendContinuousCompilation, using the same controller.
        /// </summary>
        public bool ResumeContinuousCompilation(string projectFullPath)
        {
            return IoCProvider.Resolve<ICompilationController>().ResumeCompilation(projectFullPath);
        }

        /// <summary>
        /// Starts the UI progress indicator on the calling thread, then queues the work on the
        /// synchronization context's scheduler and returns. ProgressEnd runs in the task's finally
        /// block, so each start is paired with an end. An exception is logged and passed to the
        /// unhandled-exception consumer instead of being rethrown, and it stops any observers not
        /// yet called.
        /// </summary>
        public void Notify(string projectPath, int version, List<IDMObject> added, List<IDMObject> updated,
           List<IntPtr> removed)
        {
            DebugAdapter.Instance.Access?.ProgressStart(ProgressType.UserInterface);
            Task.Factory.StartNew(() =>
            {
                var timer = Stopwatch.StartNew();
                try
                {
                    // Each observer gets one BeginUpdate/EndUpdate pair, with callbacks in the
                    // order removed, updated, added. EndUpdate runs in finally, so it is called
                    // even when a callback throws; the exception then moves on to the outer catch.
                    void SendNotificationsLocal(CompilationObserver ddmObserver)
                    {
                        var observer = ddmObserver.Observer;
                        Logger.Info("(V{2}) Compile Update Notification start - {0}, {1}", ddmObserver.ClientId,
                            projectPath, version);
                        observer.BeginUpdate(projectPath);
                        try
                        {
                            removed.ForEach(udmObjectId => observer.ObjectRemoved(udmObjectId));
                            updated.ForEach(udmObject => observer.ObjectUpdated(udmObject));
                            added.ForEach(udmObject => observer.ObjectAdded(udmObject));
                        }
                        finally
                        {
                            observer.EndUpdate();
                        }
                    }

                    // Project-specific observers come first, then the global observers stored
                    // under the empty key.
                    if (observers.TryGetValue(projectPath, out var observersList))
                    {
                        observersList.ForEach(SendNotificationsLocal);
                    }

                    if (observers.TryGetValue(string.Empty, out observersList))
                    {
                        observersList.ForEach(SendNotificationsLocal);
                    }
                }
                catch (Exception exception)
                {
                    Logger.Fatal("(V{1}) Problem with notification processing. {0}", exception, version);
                    IoCProvider.Resolve<IUnhandledExceptionConsumer>().Process(exception);
                }
                finally
                {
                    // The format prints the TimeSpan's seconds component and milliseconds, for
                    // example 1.234 for 1.234 s; at 61.5 s the minutes are dropped and it prints
                    // 1.500.
                    Logger.Info("(V{1}) ({0:s\\.fff} s) Compile Notifications end", timer.Elapsed, version);
                    DebugAdapter.Instance.Access?.ProgressEnd(ProgressType.UserInterface);
                }
            }, CancellationToken.None, TaskCreationOptions.None, IoCProvider.Resolve<ISynchronizationContext>().SyncContext);
        }

        /// <summary>
        /// Uses the same scheduling and progress pairing as the change overload. Suspension is
        /// checked when the task runs, not when Notify is called. A suspended project gets no
        /// broadcast, no observer calls and no error markers, and the finally block still ends the
        /// progress indicator.
        /// </summary>
        public void Notify(string projectPath, int version, IDocument flattenedDocument, IViolationManager violationManager)
        {
            DebugAdapter.Instance.Access?.ProgressStart(ProgressType.UserInterface);
            Task.Factory.StartNew(() =>
            {
                var timer = Stopwatch.StartNew();
                try
                {
                    void SendNotificationLocal(CompilationObserver ddmObserver)
                    {
                        Logger.Info("(V{2}) Compile Notification start - {0}, {1}", ddmObserver.ClientId, projectPath, version);
                        ddmObserver.Observer.Compiled(projectPath, flattenedDocument);
                    }

                    var compilationController = IoCProvider.Resolve<ICompilationController>();
                    if (compilationController.IsSuspended(projectPath))
                    {
                        Logger.Info("(V{0}) Notification process cancelled - compilation suspended", version);
                        return;
                    }

                    // Notify all the subscribers that the Project has been compiled
                    var docNotification = new DocumentNotification(NotificationCode.kCompiled, projectPath);
                    // Client subscribers hear about the compile before the registered observers
                    // do.
                    GlobalVars.Client.BroadcastNotification(docNotification);

                    Logger.Info("(V{0}) ({1:s\\.fff} s) Project DDM Compiled notifications end", version, timer.Elapsed);
                    // Restarted so that the closing log line times only the observer and marker
                    // phase.
                    timer.Restart();

                    if (observers.TryGetValue(projectPath, out var observersList))
                    {
                        observersList.ForEach(SendNotificationLocal);
                    }

                    if (observers.TryGetValue(string.Empty, out observersList))
                    {
                        observersList.ForEach(SendNotificationLocal);
                    }

                    // A null violation manager skips the markers. Otherwise errors are written
                    // onto objects of the compiler's active document, and the count it returns is
                    // logged.
                    if (violationManager != null)
                    {
                        Stopwatch stop = new Stopwatch();
                        stop.Start();
                        var currentSchDoc = GetDynamicCompilatorInternal().GetActiveDocument();
                        int attempts = violationManager.PopulateSchematicObjectsErrorFields(currentSchDoc);
                        Logger.Info("(V{2}) ({1:s\\.fff} s) Markers for Schematic Error Objects: {0}", attempts, stop.Elapsed, version);
                    }
                }
                catch (Exception exception)
                {
                    Logger.Fatal("(V{1}) Problem with notification processing. {0}", exception, version);
                    IoCProvider.Resolve<IUnhandledExceptionConsumer>().Process(exception);
                }
                finally
                {
                    Logger.Info("(V{1}) ({0:s\\.fff} s) Compile Notifications end", timer.Elapsed, version);
                    DebugAdapter.Instance.Access?.ProgressEnd(ProgressType.UserInterface);
                }
            }, CancellationToken.None, TaskCreationOptions.None, IoCProvider.Resolve<ISynchronizationContext>().SyncContext);
        }

        /// <summary>
        /// After shutdown every notification is ignored. Type-pattern cases are tested in order, so
        /// a notification that implements several of these interfaces goes to the first matching
        /// case. Exceptions are logged as fatal and rethrown to the client.
        /// </summary>
        public void HandleNotification(INotification notification)
        {
            if (shutDownProcess)
            {
                return;
            }

            try
            {
                switch (notification)
                {
                    case IViewNotification viewNotification:
                        Logger.Debug("ViewNotification: code: {0} '{1}'", viewNotification.GetCode(),
                            NotificationCode.ViewNotificationCode.ToString(viewNotification.GetCode()));
                        HandleViewNotification(viewNotification);
                        break;
                    case IDocumentNotification documentNotification:
                        // The server document is wrapped with the notification as its owner and
                        // disposed when the case ends.
                        using (ComWrapperExt<IServerDocument> serverDocument =
                               new ComWrapperExt<IServerDocument>(documentNotification.GetServerDocument(), documentNotification, true))
                        {
                            string codeDescription =
                                NotificationCode.DocumentNotificationCode.ToString(documentNotification.GetCode());
                            if (serverDocument.Value != null)
                            {
                                string newFileName = serverDocument.Value.GetFileName();
                                // Directory comparisons ignore case and trailing backslashes. If
                                // the configured recovery path is "C:\Rec\", it becomes "C:\Rec",
                                // so a document in "c:\rec" (new or old location) is dropped
                                // without handling.
                                string customRecoveryPath = IoCProvider.Resolve<IGlobalSettingsProvider>()
                                    .GlobalSettings
                                    .GetDefaultRecoveryPath()
                                    ?.TrimEnd('\\');
                                string newDirectoryPath = PathHelper.GetDirectoryName(newFileName).TrimEnd('\\');
                                string documentDirectoryPath = PathHelper
                                    .GetDirectoryName(documentNotification.GetFileName())
                                    .TrimEnd('\\');
                                if (!string.Equals(customRecoveryPath, newDirectoryPath, StringComparison.OrdinalIgnoreCase) &&
                                    !string.Equals(customRecoveryPath, documentDirectoryPath, StringComparison.OrdinalIgnoreCase))
                                {
                                    // The log arguments, including the project lookup through
                                    // IProjectReference, are evaluated whenever a workspace
                                    // exists, even if debug logging is off.
                                    if (GlobalVars.DXPWorkSpace != null)
                                    {
                                        Logger.Debug(
                                            "DocumentNotification: code: {0} '{1}', fileName: {2}, {3}, prj:{4}",
                                            documentNotification.GetCode(), codeDescription, newFileName,
                                            documentNotification.GetFileName(), ProjectFullPathFromCache(newFileName));
                                    }

                                    // The server document's current file name is passed as the new
                                    // name, and the notification's file name as the old one.
                                    HandleDocumentNotification(documentNotification, newFileName,
                                        documentNotification.GetFileName(), serverDocument.Value);
                                }
                            }
                            else
                            {
                                // Without a server document, only the notification's own file name
                                // is available, so a reduced set of codes is handled.
                                Logger.Debug("DocumentNotification srvdoc=null: code: {0} '{1}', fileName: {2}",
                                    documentNotification.GetCode(), codeDescription,
                                    documentNotification.GetFileName());
                                HandleDocumentNotificationWithoutServerDocument(documentNotification);
                            }
                        }

                        break;
                    case ISystemNotification systemNotification:
                        Logger.Debug("SystemNotification: code: {0} '{1}'", systemNotification.GetCode(),
                            NotificationCode.SystemNotificationCode.ToString(systemNotification.GetCode()));
                        HandleSystemNotification(systemNotification);
                        break;
                    // Every module load is logged, but only the module named SCH (case ignored)
                    // triggers Init again.
                    case IModuleNotification moduleNotification:
                        string moduleName = moduleNotification.GetModuleName();
                        Logger.Debug("Module '{0}' loaded", moduleName);
                        if (!"SCH".Equals(moduleName, StringComparison.OrdinalIgnoreCase))
                        {
                            break;
                        }

                        Init();

                        break;
                    case IMelnotroPortalNotification melnotroPortalNotification:
                        HandleMelnotroPortalNotification(melnotroPortalNotification);
                        break;
                    case IVCSNotification vcsNotification:
                        HandleVersionControlSystemNotification(vcsNotification);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Fatal(ex, "Notification handler problem");
                throw;
            }
        }

        /// <summary>
        /// On shutdown the flag is set first, so anything arriving during teardown is ignored. The
        /// compiler is told only if it is a DynamicCompilerChangesWatcher, and the log manager is
        /// finished last so the earlier steps can still log. Start-up and project-window events run
        /// Init before their own step.
        /// </summary>
        private void HandleViewNotification(IViewNotification viewNotification)
        {
            switch (viewNotification.GetCode())
            {
                case ViewNotification.kShutDownProcess:
                    shutDownProcess = true;
                    DXP.GlobalVars.Client.UnregisterNotificationHandler(this);
                    (GetDynamicCompilatorInternal() as DynamicCompilerChangesWatcher)?.ApplicationShutDown();
                    DebugAdapter.Instance.ShutDown();
                    LogManager.Finish();
                    break;
                case ViewNotification.kApplicationStarted:
                    Init();
                    ApplicationStarted();
                    break;
                case ViewNotification.kProjectWindowAcquired:
                    Init();
                    (GetDynamicCompilatorInternal() as DynamicCompilerChangesWatcher)?.GUIShowed();
                    break;
            }
        }

        /// <summary>
        /// fileName is the server document's current name and oldFileName is the notification's
        /// name. Project codes are filtered with IsPcbProjectFile and document codes with
        /// IsSchematicDocument. Document codes find the owning project through the workspace and
        /// need IsSupportedProject. A few codes instead check fileName itself with
        /// IsSupportedProject, which also accepts the free-documents project.
        /// </summary>
        private void HandleDocumentNotification(IDocumentNotification documentNotification, string fileName, string oldFileName, IServerDocument srvDocument)
        {
            switch (documentNotification.GetCode())
            {
                case NotificationCode.ProjectOpening:
                    if (fileName.IsPcbProjectFile())
                    {
                        GetDynamicCompilatorInternal().ProjectOpening(fileName);
                    }

                    break;
                case NotificationCode.DocumentOpening:
                    if (fileName.IsSchematicDocument())
                    {
                        string projectFullPath = ProjectFullPath(fileName);
                        if (IsSupportedProject(projectFullPath))
                        {
                            var compilator = GetDynamicCompilatorInternal();
                            compilator.DocumentOpening(projectFullPath, fileName);
                            // The display name is set only when numbering is enabled, the server
                            // document implements IServerDocument2 and the compiler returns a
                            // number. For number 3 and "C:\P\Main.SchDoc" the name becomes "[3]
                            // Main.SchDoc".
                            if (IoCProvider.Resolve<ISchematicFeatures>().UseAutomaticSheetNumbering() &&
                                srvDocument is IServerDocument2 server &&
                                compilator.TryGetAutomaticSheetNumber(projectFullPath, fileName,
                                    out var automaticSheetNumber))
                            {
                                server.SetDisplayName($"[{automaticSheetNumber}] {PathHelper.GetFileName(fileName)}");
                            }
                        }
                    }

                    break;
                case NotificationCode.ProjectClosed:
                    if (fileName.IsPcbProjectFile())
                    {
                        GetDynamicCompilatorInternal().ProjectClosed(fileName, true);
                    }

                    break;
                case NotificationCode.DocumentClosed:
                    if (fileName.IsSchematicDocument())
                    {
                        string projectFullPath = ProjectFullPath(fileName);
                        if (IsSupportedProject(projectFullPath))
                        {
                            // Tells the compiler whether the closed document had unsaved changes.
                            GetDynamicCompilatorInternal().DocumentClosed(projectFullPath, fileName, srvDocument.GetModified());
                        }
                    }

                    break;
                case NotificationCode.ProjectCompiled:
                    if (fileName.IsPcbProjectFile())
                    {
                        GetDynamicCompilatorInternal().ProjectCompiled(fileName);
                    }

                    break;
                case NotificationCode.DocumentActivate:
                    if (fileName.IsSchematicDocument())
                    {
                        GetDynamicCompilatorInternal().DocumentActivate(fileName);
                    }

                    break;
                case NotificationCode.ProjectActivate:
                    if (fileName.IsPcbProjectFile())
                    {
                        GetDynamicCompilatorInternal().ProjectActivate(fileName);
                    }

                    break;
                case NotificationCode.ProjectSettingsChanged:
                    if (fileName.IsPcbProjectFile())
                    {
                        GetDynamicCompilatorInternal().ProjectSettingsChanged(fileName);
                    }

                    break;
                // A copied project is treated as a rename from the notification's name to the
                // server document's name.
                case NotificationCode.CopyProject:
                    RenameDocument(oldFileName, fileName);
                    break;
                case NotificationCode.DocumentSaved:
                    if (fileName.IsSchematicDocument())
                    {
                        GetDynamicCompilatorInternal().DocumentSaved(fileName);
                    }

                    break;
                case NotificationCode.ProjectVariantChanged:
                    if (IsSupportedProject(fileName))
                    {
                        GetDynamicCompilatorInternal().ProjectVariantChanged(fileName);
                    }

                    break;
                case NotificationCode.DocumentSaving:
                    if (fileName.IsSchematicDocument())
                    {
                        GetDynamicCompilatorInternal().DocumentBeforeSave(fileName);
                    }

                    break;
                // Keeps the compiler's removal result for the DocumentRemovedFromProject
                // notification that follows. If the project is unsupported, the fields are left as
                // they were.
                case NotificationCode.DocumentRemovingFromProject:
                    if (fileName.IsSchematicDocument())
                    {
                        string projectFullPath = ProjectFullPath(fileName);
                        if (IsSupportedProject(projectFullPath))
                        {
                            (lastRemovedSheet, lastRemovedSheetState, lastRemovedSheetIsDeviceSheet) = 
                                GetDynamicCompilatorInternal().DocumentRemoved(projectFullPath, fileName);
                        }
                    }
                    break;
                // Acts only if a sheet was stored by the removing step. The target project comes
                // from the document's current name. If that project is unsupported, the sheet
                // stays stored until the next removing step overwrites it.
                case NotificationCode.DocumentRemovedFromProject:
                    if (lastRemovedSheet != null)
                    {
                        if (fileName.IsSchematicDocument())
                        {
                            string projectFullPath = ProjectFullPath(fileName);
                            if (IsSupportedProject(projectFullPath))
                            {
                                AttachLoadedDocumentToProject(projectFullPath, fileName, lastRemovedSheet, lastRemovedSheetState, lastRemovedSheetIsDeviceSheet);
                                lastRemovedSheet = null;
                            }
                        }
                    }
                    break;
                // For this code the server document's name is the project and the notification's
                // name is the document; the argument order follows AddExistingDocumentToProject.
                case NotificationCode.WorkspaceDocumentAdded:
                    AddExistingDocumentToProject(fileName, oldFileName);
                    break;
                case NotificationCode.ProjectReordered:
                    if (fileName.IsPcbProjectFile())
                    {
                        GetDynamicCompilatorInternal().ProjectDocumentsOrderChanged(fileName);
                    }
                    break;
                case NotificationCode.ProjectImportStarted:
                    if (IsSupportedProject(fileName))
                    {
                        GetDynamicCompilatorInternal().ProjectImportStarted(fileName);
                    }
                    break;
                case NotificationCode.ProjectImportFinished:
                    if (IsSupportedProject(fileName))
                    {
                        GetDynamicCompilatorInternal().ProjectImportFinished(fileName);
                    }
                    break;
                case NotificationCode.ProjectManagedParametersChanged:
                    if (fileName.IsPcbProjectFile())
                    {
                        GetDynamicCompilatorInternal().ProjectManagedParametersChanged(fileName);
                    }
                    break;
                // fileName is the project and oldFileName the removed library; only schematic,
                // database and integrated libraries are forwarded.
                case NotificationCode.LibraryRemoved:
                    if (IsSupportedProject(fileName) &&
                        (oldFileName.IsSchLibraryFile() || oldFileName.IsDbLibraryFile() || oldFileName.IsIntegratedLibrary()))
                    {
                        GetDynamicCompilatorInternal().LibraryRemoved(fileName, oldFileName);
                    }
                    break;
            }
        }

        /// <summary>
        /// DocumentRemovingFromProject uses the compiler's single-path overload, and its result is
        /// not stored for a later attach. The import codes skip the IsSupportedProject check used
        /// when a server document is present.
        /// </summary>
        private void HandleDocumentNotificationWithoutServerDocument(IDocumentNotification documentNotification)
        {
            switch (documentNotification.GetCode())
            {
                case NotificationCode.DocumentRemovingFromProject:
                    GetDynamicCompilatorInternal().DocumentRemoved(documentNotification.GetFileName());
                    break;

                case NotificationCode.WorkspaceDocumentAdded:
                    string fileName = documentNotification.GetFileName();
                    if (fileName != null)
                    {
                        // Free-document additions arrive as the free-documents project path, then
                        // "###", then the document path. After the prefix is stripped, only the
                        // document path is left and it is added to the free-documents project;
                        // names without the prefix are ignored.
                        const string prefix = PathHelper.FreeDocumentsProject + "###";
                        if (fileName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                        {
                            AddExistingDocumentToProject(PathHelper.FreeDocumentsProject, fileName.Substring(prefix.Length));
                        }
                    }
                    break;

                case NotificationCode.ProjectImportStarted:
                    GetDynamicCompilatorInternal().ProjectImportStarted(documentNotification.GetFileName());
                    break;

                case NotificationCode.ProjectImportFinished:
                    GetDynamicCompilatorInternal().ProjectImportFinished(documentNotification.GetFileName());
                    break;

                case NotificationCode.RenameDocument:
                    if (documentNotification is IDocumentRenamedNotification renamedNotification)
                    {
                        // The notification supplies the project name, so RenameDocument skips the
                        // workspace lookup.
                        RenameDocument(renamedNotification.GetFileName(), renamedNotification.GetNewFileName(), renamedNotification.GetProjectFileName());
                    }
                    break;
            }
        }

        /// <summary>
        /// The three settings codes share one block. Multi-part naming and device-sheet editing are
        /// read before Refresh and compared after it. Open documents are always refreshed first. A
        /// change in either value causes a full preferences-changed compile; otherwise only the
        /// multi-part flow code triggers the cross-reference update.
        /// </summary>
        private void HandleSystemNotification(ISystemNotification systemNotification)
        {
            switch (systemNotification.GetCode())
            {
                case NotificationCode.OptionsChanged:
                case NotificationCode.SchematicMultiPartFlowTypePrefsChanged:
                case NotificationCode.MyDXP_UserRightsChanged:
                    {
                        var globalSettingsProvider = IoCProvider.Resolve<IGlobalSettingsProvider>();

                        var globalSettings = globalSettingsProvider.GlobalSettings;
                        var multiPartNaming = globalSettings.GetMultiPartNaming();
                        var allowDeviceSheetEditing = globalSettings.GetAllowDeviceSheetEditing();

                        globalSettingsProvider.Refresh();

                        globalSettings = globalSettingsProvider.GlobalSettings;

                        var dynamicCompiler = GetDynamicCompilatorInternal();
                        dynamicCompiler.RefreshOpenDocuments(true);
                        if (globalSettings.GetMultiPartNaming() != multiPartNaming ||
                            globalSettings.GetAllowDeviceSheetEditing() != allowDeviceSheetEditing)
                        {
                            dynamicCompiler.CompilePreferencesChanged();
                        }
                        else if (systemNotification.GetCode() == NotificationCode.SchematicMultiPartFlowTypePrefsChanged)
                        {
                            dynamicCompiler.AutomaticCrossReferencesSettingsChanged();
                        }
                        break;
                    }

                // Local library updates go straight to the compiler with no path filtering.
                case NotificationCode.LocalLibraryUpdated:
                    {
                        var dynamicCompilator = GetDynamicCompilatorInternal();
                        dynamicCompilator.LibraryUpdateFromLocalLibraries();
                    }
                    break;

                // Vault connection changes always pass true, so the compiler's library sources are
                // refreshed.
                case NotificationCode.VaultConnectionChanged:
                    {
                        this.VaultConnectionStateChanged(true);
                        break;
                    }
                    
            }
        }

        /// <summary>
        /// Editing a portal document follows the same path as a vault connection change and
        /// refreshes library sources.
        /// </summary>
        private void HandleMelnotroPortalNotification(IMelnotroPortalNotification melnotroPortalNotification)
        {
            switch (melnotroPortalNotification.GetCode())
            {
                case NotificationCode.MelnotroPortalDocumentEdit:
                    {
                        this.VaultConnectionStateChanged(true);
                        break;
                    }
            }
        }

        /// <summary>
        /// The checked-in file names arrive as one string. Splitting on the CR and LF characters
        /// with empty entries removed turns "a\r\nb" into "a" and "b". A null string leads to no
        /// calls.
        /// </summary>
        private void HandleVersionControlSystemNotification(IVCSNotification vcsNotification)
        {
            switch (vcsNotification.GetCode())
            {
                case NotificationCode.VersionControl_Checked_In:
                    {
                        var savedDocuments = vcsNotification.GetFileNames()?.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        var dynamicCompiler = GetDynamicCompilatorInternal();
                        savedDocuments?.ForEach(f => dynamicCompiler.DocumentRevisionChanged(f));
                        break;
                    }
            }
        }

        /// <summary>
        /// Looks up the project through IProjectReference rather than the workspace; a null or
        /// empty result maps to the free-documents project path. It is used only for the debug log
        /// line.
        /// </summary>
        private string ProjectFullPathFromCache(string schFilePath)
        {
            string projectFullPath = IoCProvider.Resolve<IProjectReference>().FindProject(schFilePath);

            return string.IsNullOrEmpty(projectFullPath) ? PathHelper.FreeDocumentsProject : projectFullPath;
        }
        /// <summary>
        /// Finds the owning project through the workspace. With no workspace, no document for the
        /// path, or an empty project path, the result is the free-documents project path. The
        /// project is wrapped, and disposed at the end, only when the document is not a DDM object;
        /// otherwise the wrapper holds null and the project is used unwrapped.
        /// </summary>
        private string ProjectFullPath(string schFilePath)
        {
            IWorkspace workspace = IoCProvider.ResolveOptional<IWorkspace>();
            using (var document = new ComWrapperExt<IDocument>(workspace?.DM_GetDocumentFromPath(schFilePath), workspace, true))
            {
                if (document.Value != null)
                {
                    var project = document.Value.DM_Project();

                    IProject ownedProject = document.Value.DM_IsDDMObject() ? null : project;
                    IDocument projectOwner = ownedProject != null ? document.Value : null;

                    using (new ComWrapperExt<IProject>(ownedProject, projectOwner, false))
                    {
                        string projectFullPath = project?.DM_ProjectFullPath();

                        if (!string.IsNullOrEmpty(projectFullPath))
                        {
                            return projectFullPath;
                        }
                    }
                }

                return PathHelper.FreeDocumentsProject;
            }
        }

        /// <summary>
        /// The path is normalised by ManageProjectPath, then accepted if it is a PCB project file
        /// or the free-documents project.
        /// </summary>
        private bool IsSupportedProject(string projectFullPath)
        {
            projectFullPath = PathHelper.ManageProjectPath(projectFullPath);

            return (projectFullPath.IsPcbProjectFile() || PathHelper.IsFreeDocumentsProject(projectFullPath));
        }

        /// <summary>
        /// For schematic documents the project comes from the argument or, failing that, from a
        /// lookup by the new path, and must be supported. Renamed PCB project files go to
        /// ProjectNameChanging without that check. Other file types are ignored.
        /// </summary>
        private void RenameDocument(string oldFullPath, string newFullPath, string projectFullPath = null)
        {
            if (newFullPath.IsSchematicDocument())
            {
                projectFullPath = projectFullPath ?? ProjectFullPath(newFullPath);
                if (IsSupportedProject(projectFullPath))
                {
                    GetDynamicCompilatorInternal().DocumentNameChanging(projectFullPath, oldFullPath, newFullPath);
                }
            }
            else if (newFullPath.IsPcbProjectFile())
            {
                GetDynamicCompilatorInternal().ProjectNameChanging(oldFullPath, newFullPath);
            }
        }

        /// <summary>
        /// Does nothing for unsupported projects. A schematic is first removed from the
        /// free-documents project. If that returns a loaded sheet, the sheet is moved with its
        /// existing state; otherwise the document is added as new with state Fully. Libraries of
        /// the three listed kinds go to LibraryAdded, and other file types are ignored.
        /// </summary>
        private void AddExistingDocumentToProject(string projectFullPath, string documentFullPath)
        {
            if (IsSupportedProject(projectFullPath))
            {
                if (documentFullPath.IsSchematicDocument())
                {
                    // If we are moving the sheet from free documents, do it smartly
                    var (loadedSheet, loadedSheetState, loadedSheetIsDeviceSheet) = GetDynamicCompilatorInternal().DocumentRemoved(PathHelper.FreeDocumentsProject, documentFullPath);
                    if (loadedSheet != null)
                    {
                        AttachLoadedDocumentToProject(projectFullPath, documentFullPath, loadedSheet, loadedSheetState, loadedSheetIsDeviceSheet);
                    }
                    else
                    {
                        GetDynamicCompilatorInternal().DocumentAdded(projectFullPath, documentFullPath, SchematicDataState.Fully);
                    }
                }
                else if (documentFullPath.IsSchLibraryFile() || documentFullPath.IsDbLibraryFile() || documentFullPath.IsIntegratedLibrary())
                {
                    GetDynamicCompilatorInternal().LibraryAdded(projectFullPath, documentFullPath);
                }
            } 
        }

        /// <summary>
        /// Reorders the arguments for DocumentLoading, which takes the sheet first, then the
        /// project, document, device-sheet flag and state.
        /// </summary>
        private void AttachLoadedDocumentToProject(string projectFullPath, string documentFullPath, ISchDataSheet loadedSheet, SchematicDataState loadedSheetState, bool loadedSheetIsDeviceSheet)
        {
            GetDynamicCompilatorInternal().DocumentLoading(loadedSheet, projectFullPath, documentFullPath, loadedSheetIsDeviceSheet, loadedSheetState);
        }

        /// <summary>
        /// Only a true state does anything, and every caller here passes true.
        /// </summary>
        private void VaultConnectionStateChanged(bool connectionState)
        {
            if(connectionState)
            {
                this.GetDynamicCompilatorInternal()?.LibrarySourceChanged();
            }
        }

        /// <summary>
        /// False until a kApplicationStarted view notification has been handled.
        /// </summary>
        public bool IsApplicationStarted()
        {
            return applicationStarted;
        }
    }
}
