/*
 * Exposes an object's area as a decimal, together with its measurement system.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
public interface IAreaObject : IDataObject, IMeasurementSystemProvider
{
    decimal ObjectArea { get; }
}
