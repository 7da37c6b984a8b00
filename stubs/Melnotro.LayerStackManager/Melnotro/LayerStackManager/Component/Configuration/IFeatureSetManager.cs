// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Component.Configuration.IFeatureSetManager.
using System.Collections.Generic;

namespace Melnotro.LayerStackManager.Component.Configuration
{
    public interface IFeatureSetManager
    {
        IDictionary<string, object> ActiveFeatureSet { get; }
    }
}
