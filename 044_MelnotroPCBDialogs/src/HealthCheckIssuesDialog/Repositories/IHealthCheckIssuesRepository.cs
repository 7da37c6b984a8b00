/*
 * Contract for the health check issues dialog: the issue categories, the description and note
 * text, and the main, additional and open-health-check actions. It also supplies the action names
 * and whether the additional action is available.
 */
using System.Collections.Generic;
using Melnotro.PCB.Dialogs.HealthCheckIssuesDialog.Models;

namespace Melnotro.PCB.Dialogs.HealthCheckIssuesDialog.Repositories
{
    public interface IHealthCheckIssuesRepository
    {
        IEnumerable<HealthCheckIssueCategoryModel> GetIssues();
        void RunMainCommand();
        void RunAdditionalCommand();
        void RunOpenHealthCheckCommand();
        string GetIssuesDescription();
        string GetIssuesNote();
        string GetMainCommandName();
        string GetAdditionalCommandName();
        bool GetIsAdditionalCommandAvailable();
    }
}
