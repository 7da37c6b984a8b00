// Stand-in for the host's Melnotro.ExtensibleLibraries.Wpf.IEntityGridSettingsIdProvider: names where a grid's settings are kept.
namespace Melnotro.ExtensibleLibraries.Wpf
{
    public interface IEntityGridSettingsIdProvider
    {
    }
}
