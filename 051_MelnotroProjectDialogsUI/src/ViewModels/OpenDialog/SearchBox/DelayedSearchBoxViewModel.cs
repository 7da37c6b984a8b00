/*
 * Adds nothing to SearchBoxViewModel and inherits all its behaviour.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.SearchBox
{
    public class DelayedSearchBoxViewModel : SearchBoxViewModel
    {

    }
}
