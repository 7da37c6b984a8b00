// Stand-in for the host's Melnotro.Edp.UI.Implementation.Services.LibraryHelperService: the library helper the panel registers; the stand-in host's libraries hold no component models.
using System.Threading.Tasks;
using Melnotro.Edp.UI.Contracts;
using Melnotro.Edp.UI.Contracts.Services;
using Melnotro.Edp.UI.Wrappers.SCH;

namespace Melnotro.Edp.UI.Implementation.Services
{
    public class LibraryHelperService : ILibraryHelperService
    {
        public Task<ComponentPreviewModel> GetPreviewModelForComponent(ISchComponentData component, bool forceLoadFootprint) => Task.FromResult<ComponentPreviewModel>(null);
    }
}
