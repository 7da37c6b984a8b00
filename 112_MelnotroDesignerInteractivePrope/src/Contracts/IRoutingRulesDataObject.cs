/*
 * Exposes the routing rules available to a data object as a get-only property returning a list of
 * PcbRoutingRulesWrapper items.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;

using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
public interface IRoutingRulesDataObject : IDataObject
{
    List<PcbRoutingRulesWrapper> AvailableRules { get; }
}
