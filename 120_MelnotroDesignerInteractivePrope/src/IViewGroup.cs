/*
 * Exposes a settable sequence of group definitions and a lookup of one group by name.
 */
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public interface IViewGroup
    {
        IEnumerable<GroupDefinition> Groups { get; set; }

        GroupDefinition GetGroupByName(string name);
    }
}
