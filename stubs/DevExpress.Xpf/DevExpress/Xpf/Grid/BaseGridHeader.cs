// Stand-in for DevExpress.Xpf.Grid.BaseGridHeader: the header of a column or band, which a drag drops onto.
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    public class BaseGridHeader : ContentControl
    {
        public BaseColumn Column { get; set; }
    }
}
