// Stand-in for the part search views' Melnotro.Edp.PartSearch.Views.Common.Infrastructure.IModalDialogService: shows a dialog for a view model.
namespace Melnotro.Edp.PartSearch.Views.Common.Infrastructure
{
    public interface IModalDialogService
    {
        bool Open(object viewModel);
    }
}
