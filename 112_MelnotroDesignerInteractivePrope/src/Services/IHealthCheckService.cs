using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.Documents;

using Basic;

using RT_PCB;

using System.Threading.Tasks;

using CheckStatus = Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Enums.HealthCheck.CheckStatus;
using WarningLevel = Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Enums.HealthCheck.WarningLevel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;

/// <summary>
/// Runs health checks on a board, reports their issues, and fixes them.
/// </summary>
public interface IHealthCheckService
{
    /// <summary>
    /// Must be called before the other methods. Fixes run through undoRedoExecutor so that they can
    /// be undone, and startCheck and endCheck bracket each run.
    /// </summary>
    void SetUp(IPCB_Board board, System.Action<System.Action> undoRedoExecutor, System.Action startCheck, System.Action endCheck, IAnalyticsService analyticsService);
    /// <summary>
    /// Rebuilds the issue list from the last stored results without running the checks again.
    /// </summary>
    void InitIssuesFromLastResults();

    /// <summary>
    /// Now Health Check works for a specific category, not sequentially for all of them as it did before.
    /// </summary>
    /// <param name="categories">
    /// Health check category for which check should be run.
    /// </param>
    Task<CheckStatus> RunCheckForCategoryAsync(HealthCheckCategoryDataObject categories);
    /// <summary>
    /// Fixes the issues of one category.
    /// </summary>
    void FixIssues(HealthCheckCategoryDataObject healthCheckCategory);

    System.Collections.Generic.IEnumerable<HealthCheckCategoryDataObject> GetCategories();

    void ShowIssueDetails(DataObjects.Documents.HealthCheckDataObjects.HealthCheckIssueDataObject issue);

    /// <summary>
    /// Removes only the issues listed under the given check id.
    /// </summary>
    void ClearIssuesForCategory(THealthCheckId checkId);

    /// <summary>
    /// Helper method to get <see cref="IPCB_Board"/> instance from <see cref="HealthCheckServiceImpl"/> class
    /// </summary>
    /// <returns>Reference to board instance if available. Null otherwise.</returns>
    IPCB_Board GetBoard();
}
