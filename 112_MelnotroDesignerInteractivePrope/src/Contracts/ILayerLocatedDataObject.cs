using Melnotro.Designer.InteractiveProperties.Contracts;

using Basic;

using RT_PCB;

using System.Collections;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
/// <summary>
/// Object that sits on one layer and can list the layers it may move to.
/// </summary>
public interface ILayerLocatedDataObject : IDataObject
{
    TV7_Layer Layer 
    { 
        get; 
        set;
    }

    // Stackups, e.g., provide a way to modify the things they don't store directly in themselves
    // based on the selected layer in the list
    TV7_Layer ActiveLayer { get; set; }

    IEnumerable<IPCB_LayerObject> GetAvailableLayers();

    /// <summary>
    /// Display name for a layer, which may differ from its internal name.
    /// </summary>
    string GetLayerDisplayName(IPCB_LayerObject layer);
}
