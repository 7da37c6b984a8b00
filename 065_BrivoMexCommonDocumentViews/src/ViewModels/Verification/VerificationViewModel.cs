/*
 * View model of the verification step. It holds rows of electrical and component warnings,
 * computes a status for each of the two checks and combines them into the step status. When the
 * repository raises OnAutoAssignModels, it sends one assignment request per component and checks
 * for a "SIM" implementation. It records each outcome in a static history keyed by designator,
 * then starts a new verification. The history is static, so every instance shares it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using BrivoMex.Common.DocumentViews.Models;
using BrivoMex.Common.DocumentViews.Models.Verification;
using BrivoMex.Common.DocumentViews.Repositories;
using RT_Workspace;

namespace BrivoMex.Common.DocumentViews.ViewModels.Verification
{
    /// <summary>
    /// The verification step: electrical and component warnings of the last verification, and the
    /// automatic assignment of models to components that have none.
    /// </summary>
    public class VerificationViewModel : BaseStepViewModel
    {
        /// <summary>
        /// Process name sent to the message router once for each component to be assigned.
        /// </summary>
        private const string ProcessAutoAssignModel = "SIM:AutoAssignModel";

        /// <summary>
        /// What each automatic assignment tried, by component designator; shown as information under
        /// the auto-assigned component.
        /// </summary>
        private static readonly Dictionary<string, List<string>> autoAssignSearchHistory = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        private readonly VerificationModel model;
        private readonly IRepository repository;
        private bool isAutoAssignInProgress;
        private StepStatus electricalCheckStepStatus;
        private StepStatus componentCheckStepStatus;

        public VerificationViewModel(VerificationModel model, IRepository repository) : base("Verification")
        {
            this.model = model;
            this.repository = repository;
            repository.OnAutoAssignModels += OnAutoAssignModels;
        }

        public ObservableCollectionEx<ElectricalCheckWarningViewModel> ElectricalCheckWarnings { get; } = new ObservableCollectionEx<ElectricalCheckWarningViewModel>();

        public ObservableCollectionEx<ComponentCheckWarningViewModel> ComponentCheckWarnings { get; } = new ObservableCollectionEx<ComponentCheckWarningViewModel>();

        public bool IsAutoAssignInProgress
        {
            get => isAutoAssignInProgress;
            private set => Set(ref isAutoAssignInProgress, value);
        }

        public StepStatus ElectricalCheckStepStatus
        {
            get => electricalCheckStepStatus;
            private set => Set(ref electricalCheckStepStatus, value);
        }

        public StepStatus ComponentCheckStepStatus
        {
            get => componentCheckStepStatus;
            private set => Set(ref componentCheckStepStatus, value);
        }

        /// <summary>
        /// Looks up history by the component's full physical designator, case-insensitively. A
        /// designator with no entry yields a new empty list, never null. A known designator returns
        /// the stored list itself, not a copy.
        /// </summary>
        public static List<string> GetAutoAssignSearchHistory(IComponent component)
        {
            var designator = component?.DM_FullPhysicalDesignator() ?? string.Empty;
            return autoAssignSearchHistory.TryGetValue(designator, out var history) ? history : new List<string>();
        }

        /// <summary>
        /// Unknown until a verification is valid. The component check passes when every warning is
        /// a completed automatic assignment.
        /// </summary>
        public override void UpdateStatus()
        {
            // While the repository reports invalid data, both checks are Unknown, regardless of
            // what warnings the model still holds.
            if (!repository.IsDataInValidState())
            {
                ElectricalCheckStepStatus = StepStatus.Unknown;
                ComponentCheckStepStatus = StepStatus.Unknown;
            }
            else
            {
                ElectricalCheckStepStatus = model.ElectricalWarnings.Count == 0 ? StepStatus.Done : StepStatus.NeedFixes;
                // All is true on an empty list, so having no component warnings also counts as
                // Done. Warnings that are all of type AutoAssignedModels also count as Done.
                ComponentCheckStepStatus = model.ComponentWarnings.All(x => x.CheckType == ComponentCheckType.AutoAssignedModels) ? StepStatus.Done : StepStatus.NeedFixes;
            }

            // For example, electrical Done and component NeedFixes gives NeedFixes, and both
            // Unknown gives Unknown. Only the electrical status is tested for Unknown because this
            // method always sets the two statuses to Unknown together.
            StepStatus = ElectricalCheckStepStatus == StepStatus.Done && ComponentCheckStepStatus == StepStatus.Done ? StepStatus.Done
                : ElectricalCheckStepStatus == StepStatus.Unknown ? StepStatus.Unknown : StepStatus.NeedFixes;
        }

        /// <summary>
        /// Asks the simulation server for a model for each component in turn, records what was
        /// tried, and verifies again once all are done.
        /// </summary>
        private void OnAutoAssignModels(object sender, IList<IComponent> components)
        {
            // Only MissingModels rows take part. ToList fixes the set, so later state changes act
            // on these same row objects.
            var rows = ComponentCheckWarnings.Where(x => x.CheckType == ComponentCheckType.MissingModels).ToList();
            foreach (var row in rows)
            {
                // Every queued row is marked Waiting before the first request goes out.
                row.AutoAssignState = AutoAssignState.Waiting;
            }

            // The finally block clears this flag even if a request or lookup throws. In that case
            // StartVerification is not reached.
            IsAutoAssignInProgress = true;
            try
            {
                foreach (var component in components)
                {
                    var designator = component.DM_FullPhysicalDesignator();
                    // A component with no matching row is still processed and recorded in the
                    // history; only the row state update is skipped.
                    var row = rows.FirstOrDefault(x => string.Equals(x.Designator, designator, StringComparison.OrdinalIgnoreCase));
                    if (row != null)
                    {
                        row.AutoAssignState = AutoAssignState.InProgress;
                    }

                    var history = new List<string> { "Searched a model for " + designator + " (" + component.DM_Comment() + ")" };
                    // The request carries the designator and the owner document's full path as
                    // "Key=Value" pairs joined by "|". A component with no owner document sends an
                    // empty path, because a null concatenates as an empty string.
                    DXP.Utils.MessageRouterSendCommandToModule(ProcessAutoAssignModel, "Designator=" + designator + "|DocumentPath=" + component.DM_OwnerDocument()?.DM_FullPath(), DXP.GlobalVars.Client?.GetCurrentView());

                    // Success is judged after the command returns, by whether the component now
                    // has a current "SIM" implementation.
                    bool assigned = component.DM_CurrentImplementation("SIM") != null;
                    history.Add(assigned ? "Model found" : "No model found");
                    // Replaces any earlier entry for this designator, so only the latest attempt
                    // is kept.
                    autoAssignSearchHistory[designator] = history;
                    if (row != null)
                    {
                        // If a model was found, the row's state is cleared to None; otherwise the
                        // row shows Failed.
                        row.AutoAssignState = assigned ? AutoAssignState.None : AutoAssignState.Failed;
                    }
                }
            }
            finally
            {
                IsAutoAssignInProgress = false;
            }

            // Runs once after all components, so a single verification covers the whole batch.
            repository.StartVerification();
        }
    }
}
