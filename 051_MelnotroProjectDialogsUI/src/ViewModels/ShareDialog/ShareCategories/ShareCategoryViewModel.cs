/*
 * Wraps a share view model as one named, typed category of the share dialog. Its two commands only
 * forward to the wrapped share's InitializeAsync and ResetStateAsync, so all of the work happens
 * in that view model.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.ShareDialog.ShareCategories
{
    using System.Threading.Tasks;
    using Melnotro.Controls.Wpf;
    using Enums;
    using MainPane;

    public class ShareCategoryViewModel : NotifyPropertyChangedBase
    {
        public ShareCategoryViewModel(string name, ShareCategoryType type, ShareBaseViewModel share)
        {
            this.Name = name;
            this.Type = type;
            this.Share = share;

            // Both commands can always execute. The initialize parameter is passed unchanged to
            // the share's InitializeAsync.
            InitializeCommand = new AsyncCommand<object>(InitializeAsync, o => true, false, false);
            ResetStateCommand = new AsyncCommand(ResetStateAsync, () => true, false, false);

            // Starts out true. IsShown is a plain auto-property, so setting it later raises no
            // change notification.
            IsShown = true;
        }

        public string Name { get; }
        public ShareCategoryType Type { get; }
        public ShareBaseViewModel Share { get; }
        public AsyncCommand<object> InitializeCommand { get; }
        public AsyncCommand ResetStateCommand { get; }

        public bool IsShown { get; set; }
        private Task InitializeAsync(object parameters)
        {
            return Share.InitializeAsync(parameters);
        }
        private Task ResetStateAsync()
        {
            return Share.ResetStateAsync();
        }
    }
}
