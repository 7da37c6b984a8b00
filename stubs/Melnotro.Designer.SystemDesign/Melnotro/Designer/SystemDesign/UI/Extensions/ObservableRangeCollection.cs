// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.Extensions.ObservableRangeCollection: an observable list.
using System.Collections.ObjectModel;

namespace Melnotro.Designer.SystemDesign.UI.Extensions
{
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
    }
}
