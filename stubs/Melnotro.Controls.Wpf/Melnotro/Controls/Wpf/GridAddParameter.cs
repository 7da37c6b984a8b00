// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.GridAddParameter: what a grid hands its add command, the rows selected when a row is added.
using System.Collections.Generic;

namespace Melnotro.Controls.Wpf
{
    public class GridAddParameter
    {
        public GridAddParameter(IEnumerable<SelectedGridItem> selectedGridItems)
        {
            SelectedGridItems = selectedGridItems;
        }

        public IEnumerable<SelectedGridItem> SelectedGridItems { get; }
    }
}
