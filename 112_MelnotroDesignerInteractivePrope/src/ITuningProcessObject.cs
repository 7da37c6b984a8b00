
/*
 * Exposes the get-only accordion mode of a tuning process, and declares nothing else.
 */
using RT_PCB;

using IDataObject = Melnotro.Designer.InteractiveProperties.Contracts.IDataObject;
using IMeasurementSystemProvider = Melnotro.Designer.InteractiveProperties.Contracts.IMeasurementSystemProvider;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
public interface ITuningProcessObject
{
    TAccordionMode Mode { get; }
}
