/*
 * Holds a settable int track length, with a get-only IsEditableLength flag reported next to it.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
public interface IPcbTrackLengthDataObject : IDataObject, IMeasurementSystemProvider
{
    int Length { get; set; }

    bool IsEditableLength { get; }
}
