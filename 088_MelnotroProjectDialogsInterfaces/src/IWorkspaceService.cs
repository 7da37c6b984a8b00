using System.Threading.Tasks;
using Melnotro.Sdk.DxpAppServer.Projects;
using Melnotro.Sdk.DxpAppServer.VcsServiceProxy;

namespace Melnotro.ProjectDialogs.Interfaces
{
    /// <summary>
    /// Reads a project and its repository from another tenant's workspace with a subject token.
    /// </summary>
    public interface IWorkspaceService
    {
        Task<Project> GetServerProjectByID(string tenantId, string projectId, string token);
        Task<VcsRepositoryInfo> GetVCSRepositoryByID(string tenantId, string repositoryGuid, string token);
    }
}
