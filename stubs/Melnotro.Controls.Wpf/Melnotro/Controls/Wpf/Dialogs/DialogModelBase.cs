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
    }
}
