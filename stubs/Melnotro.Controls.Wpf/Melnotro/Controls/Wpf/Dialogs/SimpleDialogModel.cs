// Stand-in for the host's Melnotro.Controls.Wpf.Dialogs.SimpleDialogModel: the view model of a dialog with OK and Cancel buttons whose size is kept under a registry key.
namespace Melnotro.Controls.Wpf.Dialogs
{
    public class SimpleDialogModel : DialogModelBase
    {
        public SimpleDialogModel(string title, string registryPath, double? defaultHeight = null, double? defaultWidth = null,
            object owner = null, bool showOkButton = true, bool showCancelButton = true)
            : base(title)
        {
            RegistryPath = registryPath;
            SettingsKey = registryPath;
            DefaultHeight = defaultHeight;
            DefaultWidth = defaultWidth;
            ShowOkButton = showOkButton;
            ShowCancelButton = showCancelButton;
        }

        public string RegistryPath { get; }

        public bool ShowOkButton { get; }

        public bool ShowCancelButton { get; }

        public virtual string OkButtonText => "OK";
    }
}
