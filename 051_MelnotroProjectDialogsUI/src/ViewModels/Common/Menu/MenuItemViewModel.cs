using System.Diagnostics;
using System.Windows.Input;
using Melnotro.Controls.Wpf;

namespace Melnotro.ProjectDialogs.UI.ViewModels.Common.Menu
{
    /// <summary>
    /// Shows header and visibility in the debugger.
    /// </summary>
    [DebuggerDisplay("{Header} | {IsVisible}")]
    public class MenuItemViewModel : MenuItemViewModelBase
    {
        public MenuItemViewModel(string header, ICommand command)
        {
            Header = header;
            Command = command;
        }

        /// <summary>
        /// The extra object lets one shared command tell apart the items that invoke it.
        /// </summary>
        public MenuItemViewModel(string header, ICommand command, object dto)
            : this(header, command)
        {
            Dto = dto;
        }
        /// <summary>
        /// Nested items; an empty collection means a leaf item.
        /// </summary>
        public ObservableCollectionEx<MenuItemViewModel> SubMenuItems { get; } = new ObservableCollectionEx<MenuItemViewModel>();
        public ICommand Command { get; }
        
        private string header;
        public string Header
        {
            get => header;
            set => Set(ref header, value);
        }
        public override bool IsSeparator { get { return false; } }

        // used to identify menu items sharing the same command in the command handler,
        //      in order to distinguish them from each other
        public object Dto { get; }
    }
}
