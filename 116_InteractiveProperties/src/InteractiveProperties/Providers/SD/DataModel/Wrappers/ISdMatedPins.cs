/*
 * Change-notifying, read-only view of one pin's mating and its candidate pins, plus a comparison
 * against a drawing object's mated pin map.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_SystemDesign;

namespace InteractiveProperties.Providers.SD.DataModel.Wrappers;

public interface ISdMatedPins : INotifyObject
{
    public string Pin { get; }

    public KeyValuePair? MatedPin { get; }

    public KeyValuePair[] AvailablePins { get; }

    public bool ComparePin(IDrawingObjectMatedPinMap other);
}
