/*
 * Contract for a switchable content view. It is identified by a ViewMode and a title, has
 * asynchronous loading and synchronous unloading, and holds a settable reference to the main view
 * model.
 */
using System.Threading.Tasks;
using Melnotro.VariantManager.UI.Infrastructure.ViewModels;
using Melnotro.VariantManager.UI.Models.Enums;

namespace Melnotro.VariantManager.UI.ViewModels
{
    public interface IContentViewModel : IViewModel
    {
        ViewMode Id { get; }
        string Title { get; }

        Task LoadData();

        void UnloadData();

        IMainViewModel MainViewModel { get; set; }
    }
}
