// Stand-in for the host's interface Melnotro.Edp.UI.Contracts.Services.ILibraryHelperService.
namespace Melnotro.Edp.UI.Contracts.Services
{
    public interface ILibraryHelperService
    {
    }
}
