// Stand-in for the host's Melnotro.Edp.Interfaces.ComponentService.IComponentLibrary: a component library the component service knows.
namespace Melnotro.Edp.Interfaces.ComponentService
{
    public interface IComponentLibrary
    {
    }
}
