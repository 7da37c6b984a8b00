// Stand-in for the host's Melnotro.Controls.Wpf.SelectColumns column chooser dialog: no window opens here, so it is cancelled.
namespace Melnotro.Controls.Wpf
{
    public static class SelectColumns
    {
        public static bool ShowDialog(SelectColumnsViewModel viewModel, object owner, string title, bool modal) => false;
    }
}
