/*
 * Holds the net for a template via, both as a name and as an IPCB_Net, plus an enumeration of nets
 * to choose from.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

using RT_PCB;

using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
public interface ITemplateViaNetDataObject : IPcbPrimitiveDataObject, IDataObject
{
    string TemplateViaNetName { get; set; }
    IPCB_Net TemplateViaNet { get; set; }

    IEnumerable<IPCB_Net> EnumerateNets();
}
