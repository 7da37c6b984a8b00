/*
 * Extension helpers that turn host project and document objects into ProjectInfo and DocumentInfo
 * snapshots, and attach a comment thread to a commented document through the adapter factory. The
 * server-document overload reaches the project through its source document, so it returns null
 * when there is none.
 */
using System;
using Melnotro.Dxp.Classes;
using RT_ClientServerInterface;
using RT_Workspace;
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.Contracts.Services;
using Melnotro.Comments.ServerModule;
using Melnotro.Comments.ServerModule.Adapters;

namespace Melnotro.Comments.Helpers
{
  internal static class ExtensionsInternal
  {
    internal static IProject GetProject(this IServerDocument serverDocument)
    {
      return (IProject)serverDocument.GetDxpProject();
    }
        
    internal static bool IsFreeDocumentsProject(this IProject project)
    {
      return ((IDXPProject)project).IsFreeDocumentsProject();
    }
    
    internal static IProjectInfo GetProjectInfo(this IProject project)
    {
      // A project counts as offline when it has no managed GUID; its id then comes from the
      // offline GUID instead.
      bool isOffline = string.IsNullOrEmpty(project.DM_ManagedProjectGUID());
      // Assigning a fresh offline GUID changes the project itself, so later calls return the same
      // id and the ProjectInfo never gets an empty one.
      if(isOffline && string.IsNullOrEmpty(project.DM_OfflineProjectGUID()))
      {
        //it may happen if project is created offline
        //  and compiled automatically (by Melnotro during sync panel opening or sync panel compile)
        project.DM_SetOfflineProjectGUID(Guid.NewGuid().ToString());
      }

      return new ProjectInfo(
        isOffline ? project.DM_OfflineProjectGUID() : project.DM_ManagedProjectGUID(),
        project.DM_VaultGUID(),
        project.DM_IsSharedWithMe(),
        isOffline,
        project.DM_IsVaultFileLessEditing(),
        project.DM_OwnedProjectCount() > 0);
    }

    internal static void AddCommentThread(this Rt_Comments.Interfaces.ICommentedDocument2 commentedDocument, CommentThread thread, 
      IProjectInfo projectInfo, IUserManagerService userManagerService)
    {
      var commentThread = CommentThreadListAdapter.CommentThreadAdapterFactory(thread, projectInfo, userManagerService);
      commentedDocument.AddCommentThread(commentThread);
    }

    internal static IDocumentInfo GetDocumentInfo(this IDocument document)
    {
      string documentUniqueId = document.GetDocumentUniqueId();
      string documentName = document.DM_FileName();
      string documentKind = document.DM_DocumentKind();
      // A document without a project gets a DocumentInfo whose Project is null.
      IProjectInfo project = document.DM_Project()?.GetProjectInfo();

      return new DocumentInfo(documentUniqueId, documentName, documentKind, project);
    }
    
    internal static IDocumentInfo GetDocumentInfo(this IServerDocument serverDocument)
    {
      var document = (IDocument)serverDocument.GetSourceDocument();
      // Callers check for null before using the result.
      if(document is null)
      {
        return null;
      }
      return GetDocumentInfo(document);
    }
  }
}
