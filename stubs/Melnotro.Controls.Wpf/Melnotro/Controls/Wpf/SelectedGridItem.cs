// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.SelectedGridItem: a selected grid row and its index.
namespace Melnotro.Controls.Wpf
{
    public class SelectedGridItem
    {
        public SelectedGridItem(int index, object item)
        {
            Index = index;
            Item = item;
        }

        public int Index { get; }

        public object Item { get; }
    }
}
