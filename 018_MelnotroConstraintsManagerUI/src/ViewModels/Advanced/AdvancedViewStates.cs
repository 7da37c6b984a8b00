using System.Collections.Generic;

namespace Melnotro.ConstraintsManager.UI.ViewModels.Advanced
{
    /// <summary>
    /// What the user left expanded or collapsed in the advanced grid, kept while the document is open.
    /// </summary>
    public class AdvancedViewStates
    {
        private readonly Dictionary<string, bool> expandedRuleClassGroups = new Dictionary<string, bool>();

        /// <summary>Null for a group the user never expanded or collapsed.</summary>
        public bool? GetExpandedRuleClassGroupState(string groupName) =>
            expandedRuleClassGroups.TryGetValue(groupName, out var expanded) ? expanded : (bool?)null;

        public void SetExpandedRuleClassGroupState(string groupName, bool expanded) => expandedRuleClassGroups[groupName] = expanded;
    }
}
