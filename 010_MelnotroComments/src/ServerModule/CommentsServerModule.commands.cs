using Autofac;
using DXP;
using RT_ClientServerInterface;
using System.Text;
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Helpers;


namespace Melnotro.Comments.ServerModule
{
  partial class CommentsServerModule
  {
    /// <summary>
    /// This module creates no documents of its own.
    /// </summary>
    protected override IServerDocument NewDocumentInstance(string kind, string fileName)
    {
      return null;
    }
    
    /// <summary>
    /// Replaces any earlier view, removing it from both the module and the client before the new
    /// one is added.
    /// </summary>
    private void InitServerView()
    {
      //Melnotro recreates panel on open project (i.e. in some cases)
      //  and we have to recreate here too to keep the same code both for the core and for us
      //it's fine because the panel isn't held as a field anywhere
      
      if(serverView != null)
      {
        GlobalVars.Client.RemoveServerView(serverView);
        RemoveServerView(serverView);
      }

      // The name must stay "Comments": the host finds the view as "Comments_View" and casts it to
      // ServerPanelView.
      serverView = CreateServerView("Comments"); //Comments_View
      if (serverView is not null)
      {
        AddServerView(serverView);
        GlobalVars.Client.AddServerView(serverView);
      }
    }

    public override IServerView CreateServerView(string argName)
    {
      ServerPanelForm pan = commentUIService.CreateCommentPanel();
      return new CommentsServerView(pan, argName, pan.Text);
    }

    protected override void InitializeCommands()
    {
      CommandLauncher launcher = (CommandLauncher)CommandLauncher;
      //register commands for KBS
      launcher.RegisterCommand("PlaceComment", new CommandProc(Command_PlaceComment), new GetStateProc(GetState_PlaceComment));
      launcher.RegisterCommand("ShowCommentsPanel", new CommandProc(ShowCommentsPanelCommand), new GetStateProc(ShowCommentsPanelCommandState));
    }

    private void Command_PlaceComment(IServerDocumentView argContext, StringBuilder argParameters)
    {
      var focusedDocument = argContext?.GetOwnerDocument();
      var focusedProject = EdpHelper.GetFocusedProject();
      
      // Offline comments are allowed only for projects with no managed GUID that do have an
      // offline GUID, when the host supports them.
      var isOfflineLocalComments = string.IsNullOrEmpty(focusedProject?.DM_ManagedProjectGUID()) &&
        !string.IsNullOrEmpty(focusedProject?.DM_OfflineProjectGUID()) &&
        DxpHelper.IsOfflineCommentsSupported;
      
      //our rule is placing of design screenshots (parameter Screenshot camera in a command) is enabled only if user can place general comments
      if (connectionsProvider.Value.IsCommentsFeatureAvailableForDocument(focusedDocument?.GetKind(), out _) &&
        (focusedProject?.DM_IsSharedWithMe() == true || (focusedProject?.DM_VaultGUID()).IsConnectedToProjectServer() ||
          isOfflineLocalComments) &&
        CommentDocumentService?.DoPlaceComment(argParameters?.ToString()) == true)
      {
        return;
      }

      DxpHelper.ShowCommentsPanelIfHidden();
    }

    private void GetState_PlaceComment(IServerDocumentView argContext, StringBuilder argParameters,
      ref bool argEnabled, ref bool argChecked, ref bool argVisible, StringBuilder argCaption, StringBuilder argImageFile)
    {
      //we´re old-fashioned: if Comments is enabled in Core, in case of free document associations may exist and we need to show the button
      argEnabled = true;
      argVisible = true;
    }

    private void ShowCommentsPanelCommand(IServerDocumentView document, StringBuilder parameters)
    {
      DxpHelper.ShowCommentsPanelIfHidden();
    }

    private void ShowCommentsPanelCommandState(IServerDocumentView document, StringBuilder parameters,
      ref bool enabled, ref bool @checked, ref bool visible, StringBuilder caption, StringBuilder imageFile)
    {
    }

    /// <summary>
    /// Resolves CacheManager in a short-lived scope, so each call gets a fresh instance that is
    /// disposed with the scope.
    /// </summary>
    public void ClearCache()
    {
      using (var scope = container.BeginLifetimeScope())
      {
        scope.Resolve<CacheManager>().ClearCache();
      }
    }

    public long GetCacheSize()
    {
      using (var scope = container.BeginLifetimeScope())
      {
        return scope.Resolve<CacheManager>().GetCacheSize();
      }
    }
  }
}
