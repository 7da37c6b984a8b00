// Stand-in for the host's interface Melnotro.Edp.Interfaces.DataHelpers.ISchHelperService.
namespace Melnotro.Edp.Interfaces.DataHelpers
{
    public interface ISchHelperService
    {
        System.Collections.Generic.IEnumerable<object> GetHarnessListFromProject(string documentPath);
    }
}
