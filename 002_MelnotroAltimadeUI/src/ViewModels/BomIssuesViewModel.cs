/*
 * Shows a web page of BOM issues inside a hosted browser. InitializeComponents creates the browser
 * on a Windows Forms host and sets a session cookie for the issues URL, and Initialize then
 * navigates to it. Callers must run them in that order so the cookie exists before navigation.
 */
using System;
using System.Windows.Forms.Integration;
using Melnotro.Altimade.Contracts.Model;
using Melnotro.Altimade.Contracts.Repositories;
using Melnotro.Altimade.UI.Infrastructure.ViewModels;

namespace Melnotro.Altimade.UI.ViewModels;

public class BomIssuesViewModel : ViewModelBase
{
    private readonly IRepository repository;
    private readonly IProjectInfo projectInfo;
    /// <summary>
    /// Null until InitializeComponents runs, and Initialize skips navigation while it is unset.
    /// </summary>
    private IWebBrowserModel webBrowserModel;

    public BomIssuesViewModel(IRepository repository, IProjectInfo projectInfo)
    {
        this.repository = repository;
        this.projectInfo = projectInfo;
    }

    public void InitializeComponents(WindowsFormsHost host)
    {
        webBrowserModel = repository.CreateWebBrowser(host);
        // Sending the sessionId as a cookie
        var baseUrl = new Uri(repository.GetBomIssuesUrl(projectInfo));
        var sessionId = repository.GetSessionId();
        var offset = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1));
        // Expiry in whole seconds since the Unix epoch, one minute ahead: at 1,700,000,000 s now,
        // expires is 1,700,000,060.
        var expires = (long)offset.Add(TimeSpan.FromMinutes(1)).TotalSeconds;
        webBrowserModel.SetCookie(baseUrl.AbsoluteUri, "ALU_SID_2", sessionId, false, false, true, expires);
    }
    
    public override void Initialize(object options = null)
    {
        var url = repository.GetBomIssuesUrl(projectInfo);
        webBrowserModel?.NavigateTo(url);
    }
}
