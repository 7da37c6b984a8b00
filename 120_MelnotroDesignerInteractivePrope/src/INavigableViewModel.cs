/*
 * View model contract: a navigate-to-object command plus a flag saying whether navigation is
 * possible.
 */
using System.Windows.Input;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public interface INavigableViewModel
    {
        ICommand NavigateToObjectCommand { get; }

        bool CanNavigateToObject { get; }
    }
}
