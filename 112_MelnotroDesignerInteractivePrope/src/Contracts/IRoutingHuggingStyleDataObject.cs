/*
 * Holds the routing hugging style as a settable THuggingStyle value.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
public interface IRoutingHuggingStyleDataObject : IDataObject
{
    THuggingStyle HuggingStyle { get; set; }
}
