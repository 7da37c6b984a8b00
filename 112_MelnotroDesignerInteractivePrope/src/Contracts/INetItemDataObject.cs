/*
 * Attaches a primitive to a settable net. The net's name is read-only, and an enumeration lists
 * the nets to choose from.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

using PCBInterfaces;

using RT_PCB;

using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

public interface INetItemDataObject : IPcbPrimitiveDataObject, IDataObject
{
    IPCB_Net Net { get; set; }

    string NetName { get; }

    IEnumerable<IPCB_Net> EnumerateNets();
}
