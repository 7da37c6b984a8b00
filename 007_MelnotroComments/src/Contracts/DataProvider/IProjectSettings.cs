/*
 * Gives per-project settings: several service URLs, a session id, and links for a comment thread
 * or a task, each returned as a string for the IProjectInfo passed in.
 */
namespace Melnotro.Comments.Contracts.DataProvider
{
    public interface IProjectSettings
    {
        string GetCommentServiceUrl(IProjectInfo project);
        string GetSessionId(IProjectInfo project);
        string GetIDSServiceUrl(IProjectInfo projectInfo);
        string GetProjectsServiceUrl(IProjectInfo projectInfo);
        string GetLwTaskServiceUrl(IProjectInfo project);
        string GetCommentThreadLink(IProjectInfo project, string selectedThreadID);
        string GetProjetLwTaskLink(IProjectInfo project, string lwtaskID);
    }
}
