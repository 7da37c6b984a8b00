// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.Settings.CategoriesSettings.
namespace Melnotro.Edp.ComponentSearch.Interfaces.Settings
{
    public class CategoriesSettings
    {
    }
}
