using Melnotro.Designer.InteractiveProperties.Contracts;

using Basic;

using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
/// <summary>
/// Represents a document settings X-Layers object.
/// </summary>
public interface ILayersDataObject : IDataObject
{
    /// <summary>
    /// Sets the visibility of the specified layers.
    /// </summary>
    /// <param name="visibleLayers">The layers to be set as visible.</param>
    void SetVisibleLayers(IEnumerable<TV7_Layer> visibleLayers);
    
    /// <summary>
    /// Enumerates the layers and their visibility status.
    /// </summary>
    /// <returns>An enumerable collection of tuples containing the layer, its name, and its visibility status.</returns>
    IEnumerable<(TV7_Layer Layer, string Name, bool Visible)> EnumerateLayers();
}
