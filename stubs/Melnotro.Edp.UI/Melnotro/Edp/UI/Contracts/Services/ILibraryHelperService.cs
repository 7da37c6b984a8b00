// Stand-in for the host's interface Melnotro.Edp.UI.Contracts.Services.ILibraryHelperService.
using System.Threading.Tasks;
using Melnotro.Edp.UI.Wrappers.SCH;

namespace Melnotro.Edp.UI.Contracts.Services
{
    public interface ILibraryHelperService
    {
        /// <summary>The models of the component's library item, or null when its library can't be read.</summary>
        Task<ComponentPreviewModel> GetPreviewModelForComponent(ISchComponentData component, bool forceLoadFootprint);
    }
}
