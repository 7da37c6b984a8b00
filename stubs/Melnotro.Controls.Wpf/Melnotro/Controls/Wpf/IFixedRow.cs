// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.IFixedRow: a grid told the selection of its fixed row.
using System.Collections;

namespace Melnotro.Controls.Wpf
{
    public interface IFixedRow
    {
        void FixedRowSelectionChanged(IEnumerable cells);
    }
}
