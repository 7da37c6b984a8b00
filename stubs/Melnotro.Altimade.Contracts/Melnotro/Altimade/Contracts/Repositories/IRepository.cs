// Stand-in for the Altimade contracts' Melnotro.Altimade.Contracts.Repositories.IRepository: the Altimade service as the views use it.
using System.Windows.Forms.Integration;
using Melnotro.Altimade.Contracts.Model;

namespace Melnotro.Altimade.Contracts.Repositories
{
    public interface IRepository
    {
        IWebBrowserModel CreateWebBrowser(WindowsFormsHost host);

        string GetBomIssuesUrl(IProjectInfo projectInfo);

        string GetSessionId();
    }
}
