// Stand-in for the host's Melnotro.Controls.Wpf.DragDropSupport.IDragInfo: where a drag started.
using System.Collections;

namespace Melnotro.Controls.Wpf.DragDropSupport
{
    public interface IDragInfo
    {
        IEnumerable SourceCollection { get; }
        int SourceIndex { get; }

        object Data { get; }
    }
}
