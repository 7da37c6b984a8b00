// Stand-in for DevExpress.Xpf.Grid.GridColumnHeader: a column's header element, the target of header styles.
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    public class GridColumnHeader : ContentControl
    {
    }
}
