using System;
using System.ComponentModel;
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.UI.Models.Rules;

namespace Melnotro.ConstraintsManager.UI.Models.Events
{
    /// <summary>A rule is about to change; Cancel stops the change.</summary>
    public class RuleChangingEventArgs : CancelEventArgs
    {
        public RuleChangingEventArgs(BaseRule rule)
        {
            Rule = rule;
        }

        public BaseRule Rule { get; }

        public IEditingService EditingService { get; set; }

        /// <summary>Runs the action in the row's transaction, so it is undone with the change.</summary>
        public void DoInTransaction(Action action)
        {
            if (EditingService == null)
                action();
            else
                EditingService.DoInTransaction(action);
        }
    }
}
