// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.Settings.ConfigurableSettings.
namespace Melnotro.Edp.ComponentSearch.Interfaces.Settings
{
    public class ConfigurableSettings
    {
    }
}
