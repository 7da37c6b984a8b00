// Stand-in for the host's Melnotro.Edp.UI.Implementation.Services.LibraryHelperService: the library helper the panel registers.
using Melnotro.Edp.UI.Contracts.Services;

namespace Melnotro.Edp.UI.Implementation.Services
{
    public class LibraryHelperService : ILibraryHelperService
    {
    }
}
