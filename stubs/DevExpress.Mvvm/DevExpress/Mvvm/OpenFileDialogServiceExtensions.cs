// Stand-in for DevExpress.Mvvm.OpenFileDialogServiceExtensions: shows the open dialog of a service.
namespace DevExpress.Mvvm
{
    public static class OpenFileDialogServiceExtensions
    {
        public static bool ShowDialog(this UI.OpenFileDialogService service) => service.ShowDialog();
    }
}
