using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;

namespace InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessBunchObjects;

/// <summary>
/// Interface of <see cref="HarnessBundleObject"/>.
/// </summary>
public interface IHarnessBundleObject : IHarnessBunchObject
{
    /// <summary>
    /// Reloads length and length type value from underlying object.
    /// </summary>
    void Reload();

    /// <summary>
    /// Gets or sets a value indicating whether object is highlighted.
    /// </summary>
    bool IsHighlighted { get; set; }

    /// <summary>
    /// Gets the description of the 'From text'.
    /// </summary>
    string FromDescription { get; }

    /// <summary>
    /// Gets the description of the 'To text'.
    /// </summary>
    string ToDescription { get; }

    /// <summary>
    /// Gets the document's measurement system used for calculations. Can be <see cref="MeasurementSystem.Mil"/> or <see cref="MeasurementSystem.Metric"/>.
    /// </summary>
    MeasurementSystem MeasurementSystem { get; }

    /// <summary>
    /// Gets the unit corresponding to <see cref="MeasurementSystem"/>.
    /// </summary>
    Rt_Schematic.THarnessLengthUnit LengthUnit { get; }

    /// <summary>
    /// Gets or sets the length type.
    /// </summary>
    Rt_Schematic.THarnessWireLengthType LengthType { get; set; }

    /// <summary>
    /// Gets or sets the length.
    /// </summary>
    SmartNumericValue<long> Length { get; set; }

    /// <summary>
    /// Determines whether the wire length editing is enabled.
    /// </summary>
    bool IsWireLengthEnabled { get; }

    /// <summary>
    /// Gets or sets the length offset.
    /// </summary>
    SmartNumericValue<long> LengthOffset { get; set; }

    /// <summary>
    /// Determines whether the wire length offset editing is enabled.
    /// </summary>
    bool IsWireLengthOffsetEnabled { get; }

    /// <summary>
    /// Gets a value indicating that this bundle is a jumper.
    /// </summary>
    bool IsJumper { get; }

    /// <summary>
    /// Checks if the wire length type is allowed.
    /// </summary>
    /// <param name="type">The length type to check.</param>
    /// <returns><c>true</c> if allowed.</returns>
    bool IsLengthTypeAllowed(Rt_Schematic.THarnessWireLengthType type);

    /// <summary>
    /// Toggles the <see cref="IsHighlighted"/> state.
    /// </summary>
    void ToggleIsHighlightedState();
}
