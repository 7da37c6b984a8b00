/*
 * Declares the service that keeps the current project and raises CurrentProjectChanged. It hands
 * out per-project comment services, looked up by project info, by project guid or by managed
 * project id. DestroyProvider drops the service for a project.
 */
using System;
using Melnotro.Comments.Contracts.DataProvider;
using Melnotro.Comments.Contracts.Events;

namespace Melnotro.Comments.Contracts
{
    public interface ICommentServiceInternal
    {
        event EventHandler<CurrentProjectChangedArgs> CurrentProjectChanged;

        IProjectInfo CurrentProject { get; set; }

        IProjectCommentServiceInternal GetProvider(IProjectInfo project);

        IProjectCommentServiceInternal GetProvider(string projectGuid);

        IProjectCommentServiceInternal GetLoadedProjectCommentService(string managedProjectId);

        void DestroyProvider(IProjectInfo project);
    }
}
