// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.Settings.ComponentDetailsSettings.
namespace Melnotro.Edp.ComponentSearch.Interfaces.Settings
{
    public class ComponentDetailsSettings
    {
    }
}
