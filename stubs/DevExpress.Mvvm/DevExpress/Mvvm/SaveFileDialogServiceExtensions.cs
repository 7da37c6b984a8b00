// Stand-in for DevExpress.Mvvm.SaveFileDialogServiceExtensions: shows the save dialog of a service.
namespace DevExpress.Mvvm
{
    public static class SaveFileDialogServiceExtensions
    {
        public static bool ShowDialog(this UI.SaveFileDialogService service) => service.ShowDialog();
    }
}
