using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.Implementation.Constraints;
using Melnotro.ConstraintsManager.UI.Models.Design;

namespace Melnotro.ConstraintsManager.UI.ViewModels.Constraints
{
    /// <summary>
    /// The delete dialog of a constraint profile that design rows use: the profile and the rows that would lose it.
    /// </summary>
    public class DeleteUsedConstraintViewModel
    {
        private readonly IConstraintData source;
        private readonly IReadOnlyList<DesignConstraintModel> users;

        public DeleteUsedConstraintViewModel(IConstraintData source, IEnumerable<DesignConstraintModel> rows)
        {
            this.source = source;
            users = rows.Where(row => row.ConstraintSet == source).ToList();
        }

        public string SourceName => source.ScopeGroup?.Name;

        /// <summary>The names of the rows linked to the profile, in name order.</summary>
        public IReadOnlyList<string> UsedBy => users.Select(row => row.Name).OrderBy(n => n, StringComparer.InvariantCulture).ToList();

        public bool IsUsed => users.Count > 0;

        /// <summary>Once the deletion is confirmed, the rows that used the profile are unlinked from it.</summary>
        public void Unlink()
        {
            foreach (var row in users)
                row.ConstraintSet = new EmptyConstraintData();
        }
    }
}
