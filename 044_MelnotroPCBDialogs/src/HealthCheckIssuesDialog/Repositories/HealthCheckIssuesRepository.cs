/*
 * Adapts the health-check settings and the board's health-check manager to what the issues dialog
 * needs. GetIssues turns each issue category in the settings into a description and count model.
 * The command methods forward to the settings. RunOpenHealthCheckCommand enables the listed checks
 * on the board and then brings up the Interactive Properties panel on its Health Check tab. Both
 * collaborators are fixed at construction and either may be null; each member then does nothing or
 * returns null, false or an empty result.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.PCB.Dialogs.HealthCheckIssuesDialog.Models;
using DXP;
using RT_ClientServerInterface;
using RT_PCB;

namespace Melnotro.PCB.Dialogs.HealthCheckIssuesDialog.Repositories
{
    public class HealthCheckIssuesRepository : IHealthCheckIssuesRepository
    {
        private readonly IHealthCheckIssuesSettings settings;

        private readonly IPCB_Board board;

        public HealthCheckIssuesRepository(IPCB_Board board, IHealthCheckIssuesSettings settings)
        {
            this.settings = settings;
            this.board = board;
        }

        public IEnumerable<HealthCheckIssueCategoryModel> GetIssues()
        {
            // Without settings there are no categories to list, so an empty sequence is returned
            // rather than null.
            if (settings == null)
                return Enumerable.Empty<HealthCheckIssueCategoryModel>();

            List<HealthCheckIssueCategoryModel> issues = new List<HealthCheckIssueCategoryModel>();

            // Only boards that also implement IPCB_BoardEx2 expose the manager; for any other
            // board, or a null one, the returned list stays empty.
            IPCB_HealthCheckManager healthCheckManager = (board as IPCB_BoardEx2)?.GetHealthCheckManager();
            if(healthCheckManager != null)
            {
                int issuesCategoriesCount = settings.GetState_GetIssuesCategoriesCount();
                for (int i = 0; i < issuesCategoriesCount; i++)
                {
                    IHealthCheckIssueCategory issueCategory = settings.GetState_GetIssueCategory(i);
                    // Descriptions come from the manager's trait for the category's identity. With
                    // two categories holding 3 and 0 issues, the result holds two models, and the
                    // one with count 0 is kept.
                    string description = healthCheckManager.GetHealthCheckTypeTrait(issueCategory.GetState_Identity()).GetHealthCheckDescription();
                    issues.Add(new HealthCheckIssueCategoryModel(description, issueCategory.GetState_IssuesCount()));
                }
            }

            return issues;
        }

        public void RunMainCommand()
        {
            settings?.RunMainCommand();
        }
        
        public void RunAdditionalCommand()
        {
            settings?.RunAdditionalCommand();
        }

        public void RunOpenHealthCheckCommand()
        {
            // The current view is the target for the panel command when there is no board or its
            // document is not found.
            IServerDocumentView focusView = DXP.GlobalVars.Client.GetCurrentView();
            if (board != null)
            {
                IPCB_HealthChecksStorage healthChecksStorage = (board as IPCB_BoardEx2)?.GetHealthCheckManager()?.GetHealthChecksStorage();
                if(healthChecksStorage != null && settings != null)
                {
                    // Settings are checked for null here, as in the other members.
                    int issuesCategoriesCount = settings.GetState_GetIssuesCategoriesCount();
                    for (int i = 0; i < issuesCategoriesCount; i++)
                    {
                        THealthCheckId issueId = settings.GetState_GetIssueCategory(i).GetState_Identity();
                        healthChecksStorage.SetHealthCheckEnabled(issueId, true);
                    }
                }

                // The board's file name locates its open document; when it is found, it is shown
                // and its first view replaces the current view as the command target.
                IServerDocument document = DXP.GlobalVars.Client.GetDocumentByPath(board.GetState_FileName());
                if(document != null)
                {
                    GlobalVars.Client.ShowDocument(document);
                    focusView = document.GetView(0);
                }
            }

            string param = "Action=Show|SetFocus=True|TargetObject=Document|CustomTab=Health Check";
            Utils.MessageRouterSendCommandToModule("InteractiveProperties:DisplayInteractivePropertiesPanel", ref param, focusView);
        }

        public string GetIssuesDescription()
        {
            return settings?.GetState_IssuesDescription();
        }

        public string GetIssuesNote()
        {
            return settings?.GetState_IssuesNote();
        }

        public string GetMainCommandName()
        {
            return settings?.GetState_MainCommandName();
        }

        public string GetAdditionalCommandName()
        {
            return settings?.GetState_AdditionalCommandName();
        }

        public bool GetIsAdditionalCommandAvailable()
        {
            return settings?.GetState_IsAdditionalCommandAvailable() ?? false;
        }
    }
}
