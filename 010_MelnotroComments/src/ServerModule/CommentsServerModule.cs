/*
 * Server module that owns the comments panel view and the container of comment services. It turns
 * host document notifications into calls on the comment document service and on per-project
 * comment providers. ReceiveNotification dispatches document notifications by numeric code, after
 * making sure the UI thread has a synchronization context. The internal comment service is created
 * on first use, and that first creation also registers a polyline view model with the Interactive
 * Properties module if it is loaded. Adding a file to a project arms a one-shot handler that runs
 * on that project's next compile, and only then is the added document passed to the provider.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autofac;
using Rt_EDMS;
using Rt_EDMS.Interfaces;
using Rt_Comments.Interfaces;
using Melnotro.Dxp.Classes;
using RT_ClientServerInterface;
using RT_Workspace;
using DXP;
using Melnotro.Edp.Interfaces;
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.ServerModule.Services;
using ServerPanelForm = DXP.ServerPanelForm;
using ServerPanelView = DXP.ServerPanelView;
using Melnotro.Comments.Contracts.Services;
using Melnotro.Comments.Helpers;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Comments.ServerModule.IppIntegration;

namespace Melnotro.Comments.ServerModule
{
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  public partial class CommentsServerModule : DXP.ServerModule, ICommentServerModule, ICacheManager,
    ICommentTypeResolver
  {
    /// <summary>
    /// Host notification codes that HandleDocumentNotification switches on; codes not listed here
    /// are ignored.
    /// </summary>
    private const int DocNotification_Activating = 3;
    private const int DocNotification_Saved = 10;
    private const int DocNotification_ProjectRefreshed = 18;
    private const int DocNotification_Destroy = 19;
    private const int DocNotification_ProjectRemoveFile = 34;
    private const int DocNotification_ProjectAddFile = 40;
    private const int DocNotification_BeforeRemoveFromProject = 42;
    private const int DocNotification_ProjectCompiled = 51;
    private const int DocNotification_MakeAvailableOnlineCompleted = 54;

    /// <summary>
    /// Built once in the constructor; every service used here is resolved from it.
    /// </summary>
    private readonly IContainer container;
    /// <summary>
    /// Defers GetCommentProvider, so the Interactive Properties registration and the service
    /// resolution happen on the first access of CommentServiceInternal rather than at construction.
    /// </summary>
    private readonly Lazy<ICommentServiceInternal> interactionServiceFactory;
    private readonly Lazy<IUserConnectionsProvider> connectionsProvider;
    private readonly IClient client;
    private readonly ICommentUIService commentUIService;
    
    //Server View unique nama is too important here, because some code uses GetServerViewByID($"{name}_View")
    //which returns IServerView, but this ServerView in the core is forcibly casted to ServerPanelView
    //in addition, ServerButtonViewClick in the core uses GetPanelViewByLabel to call EDM or Comments, etc. From this label the View name is calculated
    private IServerView serverView;

    /// <summary>
    /// Set even when Interactive Properties is absent, so the lookup is made only once.
    /// </summary>
    private bool isIppConfigured = false;
    
    /// <summary>
    /// Builds the container; the comment service, and with it the Interactive Properties
    /// registration, is made on first use. The panel view is created at once.
    /// </summary>
    public CommentsServerModule(IClient client) : base(client, "Comments")
    {
      this.client = client;
      container = Bootstrapper.Build();
      interactionServiceFactory = new Lazy<ICommentServiceInternal>(GetCommentProvider);
      connectionsProvider = new Lazy<IUserConnectionsProvider>(() => container.Resolve<IUserConnectionsProvider>());
      commentUIService = container.Resolve<ICommentUIService>();

      // Comes last because CreateServerView needs commentUIService to build the panel form.
      InitServerView();
    }
    
    public ICommentService GetCommentService()
    {
      return container.Resolve<ICommentService>();
    }

    private ICommentServiceInternal CommentServiceInternal => interactionServiceFactory.Value;

    private ICommentServiceInternal GetCommentProvider()
    {
      if (!isIppConfigured)
      {
        // The module is found by name; if it is not loaded or is not an IExportCompositionService,
        // the registration is skipped.
        var exportCompositionService = client.GetServerModuleByName("InteractiveProperties") as IExportCompositionService;
        if (exportCompositionService != null)
        {
          var viewRepresentationService = exportCompositionService.ComponentCompositionService.Resolve<IViewRepresentationService>();
          viewRepresentationService.RegisterExternalViewModels(new[] { new CommentPolylineDrawingItemViewModel() });
        }
        isIppConfigured = true;
      }

      return container.Resolve<ICommentServiceInternal>();
    }

    /// <summary>
    /// Resolved on each access instead of being cached; because it is registered as a single
    /// instance, the same service comes back each time.
    /// </summary>
    private ICommentDocumentService CommentDocumentService => container.Resolve<ICommentDocumentService>();

    /// <summary>
    /// One-shot callback set by SetProjectCompiledHandler and invoked with the compiled project's
    /// file name. Only the most recently armed handler is kept, so a second file added before a
    /// compile replaces the first handler.
    /// </summary>
    Action<string> onProjectCompiled;

    /// <summary>
    /// Lets outside callers resolve any service registered in this module's container.
    /// </summary>
    public TService Resolve<TService>()
    {
      return container.Resolve<TService>();
    }

    public override void ReceiveNotification(INotification notification)
    {
      base.ReceiveNotification(notification);

      if (notification is IDocumentNotification documentNotification)
      {
        HandleDocumentNotification(documentNotification);
      }
      // Not an else branch: a notification that implements both interfaces reaches both handlers.
      if (notification is IDocumentRenamedNotification documentRenamedNotification)
      {
        HandleDocumentRenamedNotification(documentRenamedNotification);
      }
    }
    
    private void HandleDocumentRenamedNotification(IDocumentRenamedNotification notification)
    {
      // Only the focused project is considered; renames while a free-documents or unmanaged
      // project is focused are ignored.
      var project = EdpHelper.GetFocusedProject();
      if(project is null)
      {
        return;
      }

      if (project.IsFreeDocumentsProject() ||
        string.IsNullOrEmpty(project.DM_ManagedProjectGUID()))
      {
        return;
      }

      // Only a matching project file name forwards the old and new document file names.
      if (project.DM_ProjectFullPath().SameText(notification.GetProjectFileName()))
      {
        CommentDocumentService.HandleDocumentNameChanged(notification.GetFileName(), notification.GetNewFileName());
      }
    }

    private void HandleDocumentNotification(IDocumentNotification notification)
    {
      // Once the client is quitting, no document notification is handled.
      if (GlobalVars.Client.IsQuitting())
      {
        return;
      }

      // Installs the dispatcher context if the UI thread lacks one, so the handlers below run with
      // a current SynchronizationContext there.
      SynchronizationContextHelper.EnsureUiCurrentContextHasBeenSetup();

      switch (notification.GetCode())
      {
        //IServerDocument methods and properties are not reliable already
        case DocNotification_Saved:
          HandleDocumentSaved(notification);
          break;
        case DocNotification_Activating:
          HandleDocumentActivating(notification);
          break;
        // A project refresh is handled as the project closing.
        case DocNotification_ProjectRefreshed:
          HandleProjectClosing(notification);
          break;
        case DocNotification_Destroy:
          HandleDocumentClosed(notification);
          break;
        case DocNotification_BeforeRemoveFromProject:
          HandleDocumentBeforeRemovedFromProject(notification);
          break;
        case DocNotification_ProjectRemoveFile:
          HandleProjectRemoveFile(notification);
          break;
        case DocNotification_ProjectAddFile:
          // Adding a file does not update comments immediately; it arms the handler that waits for
          // the project's next compile.
          SetProjectCompiledHandler(notification);
          break;
        case DocNotification_ProjectCompiled:
          // Null when no handler is armed; the handler itself ignores compiles of other projects.
          onProjectCompiled?.Invoke(notification.GetFileName());
          break;
        case DocNotification_MakeAvailableOnlineCompleted:
          HandleProjectMakeAvailableOnlineFinished(notification);
          break;
      }

    }
    
    /// <summary>
    /// Keeps only two strings, the added file name and the project path, and looks up the project
    /// and document again by them when the compile arrives.
    /// </summary>
    private void SetProjectCompiledHandler(IDocumentNotification documentAddedToProjectNotification)
    {
      var serverDocument = documentAddedToProjectNotification.GetServerDocument();
      if(serverDocument is null)
      {
        return;
      }
      var addedDocumentFileName = serverDocument.GetFileName();
      
      var project = serverDocument.GetDxpProject();
      if(project is null || project.IsFreeDocumentsProject())
      {
        return;
      }
      var projectPath = project.DM_ProjectFullPath();
      if(string.IsNullOrEmpty(projectPath))
      {
        return;
      }

      onProjectCompiled = compiledProjectPath =>
      {
        // A compile of another project leaves the handler armed.
        if(!projectPath.SameText(compiledProjectPath))
        {
          return;
        }
        
        //selfremove
        onProjectCompiled = null;
        
        var actualProject = EdpHelper.GetProjectFromPath(projectPath);
        // Projects without a managed GUID, such as offline ones, are skipped.
        if(actualProject is null || string.IsNullOrEmpty(actualProject.DM_ManagedProjectGUID()))
        {
          return;
        }
        
        var addedActualDocument = actualProject.DM_GetDocumentFromPath(addedDocumentFileName);
        if(addedActualDocument is null)
        {
          return;
        }
        
        //update cache
        var projectService = CommentServiceInternal.GetProvider(actualProject.DM_ManagedProjectGUID());
        if(projectService != null)
        {
          projectService.OnAddDocumentToProject(addedActualDocument.GetIdentity());
        }
        else
        {
          // With no provider for the project, the project is made current and the focused document
          // is passed to HandleDocumentActivating again, but only if the compiled project is the
          // focused one.
          var focusedProject = EdpHelper.GetFocusedProject();
          // The == here compares references, so it needs the same project object returned by both
          // lookups.
          if (focusedProject is not null && focusedProject == actualProject)
          {
            var projectInfo = actualProject.GetProjectInfo();
            CommentServiceInternal.CurrentProject = projectInfo;
            
            var focusedDocument = EdpHelper.GetFocusedDocument();
            var documentInfo = focusedDocument?.GetDocumentInfo();
            if (documentInfo is not null)
            {
              CommentDocumentService.HandleDocumentActivating(documentInfo);
            }
          }
        }
      };
    }

    private void HandleDocumentBeforeRemovedFromProject(IDocumentNotification notification)
    {
      var serverDocument = notification.GetServerDocument();
      if(serverDocument is null)
      {
        return;
      }

      var project = serverDocument.GetDxpProject();
      // Only managed projects outside the free-documents project are handled, because providers
      // are looked up by managed GUID.
      if(project is null || project.IsFreeDocumentsProject() || 
        string.IsNullOrEmpty(project.DM_ManagedProjectGUID()))
      {
        return;
      }

      var projectService = CommentServiceInternal.GetProvider(project.DM_ManagedProjectGUID());
      // A null provider skips the call.
      projectService?.OnRemoveDocumentFromProject(serverDocument.GetIdentity(), serverDocument.GetFileName());
    }

    private void HandleProjectRemoveFile(IDocumentNotification notification)
    {
      var serverDocument = notification.GetServerDocument();
      if(serverDocument is null)
      {
        return;
      }

      var focusedProject = EdpHelper.GetFocusedProject();
      // The server document's file name must equal the focused project's path, so only removals
      // from the focused project are handled.
      if(focusedProject is null || focusedProject.IsFreeDocumentsProject()
        || string.IsNullOrEmpty(focusedProject.DM_ManagedProjectGUID())
        || !focusedProject.DM_ProjectFullPath().SameText(serverDocument.GetFileName()))
      {
        return;
      }

      var projectService = CommentServiceInternal.GetProvider(focusedProject.DM_ManagedProjectGUID());

      if (projectService == null)
      {
        return;
      }

      var documentFileName = notification.GetFileName();

      // Only the bare name goes on, e.g. folder\board.PcbDoc becomes board.PcbDoc, passed as a
      // named argument.
      var documentName = System.IO.Path.GetFileName(documentFileName);
      projectService.OnRemoveDocumentFromProject(documentName: documentName);
    }

    private void HandleProjectClosing(IDocumentNotification notification)
    {
      var serverDocument = notification.GetServerDocument();
      if (serverDocument == null) return;

      // The project is looked up by the notification document's file name, which is the project
      // file's path.
      var project = EdpHelper.GetProjectFromPath(serverDocument.GetFileName());
      if(!project.IsFreeDocumentsProject())
      {
        var projectInfo = project?.GetProjectInfo();
        CommentDocumentService.HandleProjectClosing(projectInfo);
      }
    }

    private void HandleDocumentSaved(IDocumentNotification notification)
    {
      var serverDocument = notification.GetServerDocument();
      if (serverDocument == null) return;

      var documentInfo = serverDocument.GetDocumentInfo();
      if (documentInfo is not null)
      {
        CommentDocumentService.HandleDocumentSaved(documentInfo);
      }
    }

    private void HandleDocumentActivating(IDocumentNotification notification)
    {
      var serverDocument = notification.GetServerDocument();
      if (serverDocument == null) return;

      IProject project = serverDocument.GetProject();
      if(project is not null && project.IsFreeDocumentsProject())
      {
        // Free documents are treated as belonging to no project, so CurrentProject becomes null
        // for them.
        project = null;
      }
      
      IProjectInfo projectInfo = project?.GetProjectInfo();
      // Set on every activation, including to null, before the document service is told.
      CommentServiceInternal.CurrentProject = projectInfo;

      var documentInfo = serverDocument.GetDocumentInfo();
      if (documentInfo is not null)
      {
        CommentDocumentService.HandleDocumentActivating(documentInfo);
      }
    }

    private void HandleDocumentClosed(IDocumentNotification notification)
    {
      var serverDocument = notification.GetServerDocument();
      if (serverDocument == null) return;

      var documentInfo = serverDocument.GetDocumentInfo();
      if (documentInfo is not null)
      {
        var activeDocument = EdpHelper.GetFocusedDocument();
        //if the document is closing now "activeDocument.DM_DocumentID()" will be null and will throw an exception
        if (activeDocument == null || activeDocument.DM_DocumentID() == null || 
          DocumentIdentityRules.IsTheSameAs(activeDocument, documentInfo))
        {
          // The dialog is closed when nothing is focused, when the focused document has no id, or
          // when the focused document is the one closing.
          commentUIService.CloseActiveDialog();
        }

        // Every closed document with document info is passed on, whether or not the dialog was
        // closed.
        CommentDocumentService.HandleDocumentClosed(documentInfo);
      }
    }

    private void HandleProjectMakeAvailableOnlineFinished(IDocumentNotification notification)
    {
      var serverDocument = notification.GetServerDocument();
      if (serverDocument == null) return;

      var project = EdpHelper.GetProjectFromPath(serverDocument.GetFileName());
      if (project is null || project.IsFreeDocumentsProject())
      {
        return;
      }

      var offlineProjectId = project.DM_OfflineProjectGUID();
      // Before going online, the comments were kept under the offline GUID, so the provider is
      // looked up by it and given the new managed GUID.
      var provider = CommentServiceInternal.GetProvider(offlineProjectId);
      if(provider != null)
      {
        var newProjectGuid = project.DM_ManagedProjectGUID();
        provider.ProceedOfflineComments(newProjectGuid);
        
        // Afterwards, the offline provider's project is closed in the document service.
        CommentDocumentService.HandleProjectClosing(provider.ProjectInfo);
      }

      var focusedProject = EdpHelper.GetFocusedDocument()?.DM_Project();
      // The rest runs only when the focused document belongs to the project that went online.
      if(focusedProject is null || !focusedProject.DM_ProjectFullPath().SameText(serverDocument.GetFileName()))
      {
        return;
      }

      // If the project now has a managed GUID, GetProjectInfo reports it as online under that
      // GUID.
      CommentServiceInternal.CurrentProject = project.GetProjectInfo();
      
      CommentDocumentService.HandleProjectChangedAfterMakeOnline();
    }
  }
}
