// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Implementation.DataModel.IStackDataCollection.
using System;
using System.Collections.Generic;

namespace Melnotro.LayerStackManager.Implementation.DataModel
{
    public interface IStackDataCollection
    {
        IDictionary<Guid, IStackData> Dictionary { get; }
    }
}
