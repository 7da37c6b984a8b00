// Stand-in for the host's Melnotro.Controls.Wpf.Dialogs.DialogModelBase: the view model of a dialog, with its title.
namespace Melnotro.Controls.Wpf.Dialogs
{
    public class DialogModelBase : NotifyPropertyChangedBase
    {
        public DialogModelBase(string title)
        {
            Title = title;
        }

        public string Title { get; set; }

        /// <summary>The registry key the dialog's size is kept under; empty keeps none.</summary>
        public string SettingsKey { get; protected set; }

        public double? DefaultHeight { get; protected set; }

        public double? DefaultWidth { get; protected set; }
    }
}
