// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.ViewModels.IItemViewModel: a view model of one item.
namespace Melnotro.Designer.SystemDesign.UI.ViewModels
{
    public interface IItemViewModel<TEntity> : IViewModel
    {
        TEntity CurrentItem { get; set; }
    }
}
