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

        /// <summary>Whether OK may be pressed; null always allows it.</summary>
        public System.Func<bool> CanAcceptFunc { get; set; }

        /// <summary>The help topic F1 opens; null gives the dialog no help.</summary>
        public string HelpKey { get; set; }

        /// <summary>Raised when the model asks its dialog to accept, as OK does.</summary>
        public event System.Action DialogAcceptRequested;
    }
}
