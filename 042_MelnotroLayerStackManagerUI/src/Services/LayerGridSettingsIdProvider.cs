using Melnotro.ExtensibleLibraries.Wpf;

namespace Melnotro.LayerStackManager.UI.Services
{
  /// <summary>
  /// Keeps the grid settings of a view under the view's full path.
  /// </summary>
  public class LayerGridSettingsIdProvider : IEntityGridSettingsIdProvider
  {
    public LayerGridSettingsIdProvider(string fullViewPath)
    {
      FullViewPath = fullViewPath;
    }

    public string FullViewPath { get; }
  }
}
