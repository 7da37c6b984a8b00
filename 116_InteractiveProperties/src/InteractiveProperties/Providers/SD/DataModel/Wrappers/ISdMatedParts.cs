/*
 * Change-notifying view of a part's mating: a settable mated part alongside a list of available
 * parts, with per-pin mating entries and flags for detail display and editability.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_SystemDesign;

namespace InteractiveProperties.Providers.SD.DataModel.Wrappers;

public interface ISdMatedParts : INotifyObject
{
    public string Part { get; }

    public bool ShowDetail { get; set; }

    public bool CanEditMatedPart { get; }

    /// <summary>
    /// Nullable, so null means no mated part.
    /// </summary>
    public KeyValuePair? MatedPart { get; set; }

    public KeyValuePair[] AvailableParts { get; }

    public ISdMatedPins[] MatedPinsCollection { get; }
}
