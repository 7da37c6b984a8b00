using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>
    /// The groups of the panel a view model is bound to, kept beside the view model (which names no
    /// WPF type) and set by the view when it binds.
    /// </summary>
    public static class ViewGroupExtensions
    {
        private static readonly ConditionalWeakTable<IViewModel, IEnumerable<GroupDefinition>> Groups = new();

        public static void SetGroups(this IViewModel viewModel, IEnumerable<GroupDefinition> groups)
        {
            Groups.Remove(viewModel);
            if (groups != null)
            {
                Groups.Add(viewModel, groups);
            }
        }

        /// <summary>The panel's group of this name; null before a view is bound or when none matches.</summary>
        public static GroupDefinition GetGroupByName(this IViewModel viewModel, string name) =>
            viewModel != null && Groups.TryGetValue(viewModel, out var groups) ? groups.FirstOrDefault(g => g.GroupName == name) : null;
    }
}
