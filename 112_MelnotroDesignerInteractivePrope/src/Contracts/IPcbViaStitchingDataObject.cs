using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

/// <summary>
/// Via stitching settings over an area.
/// </summary>
public interface IPcbViaStitchingDataObject : IHoleDataObject, IPcbRuleEdit
{
    int OffsetX { get; set; }
    int OffsetY { get; set; }
    bool Stagger { get; set; }
    int Grid { get; set; }
    int DefaultViaPadClearance { get; set; }
    int Pullback { get; set; }

    bool IsConstrainArea { get; set; }

    /// <summary>
    /// Update the placement area.
    /// </summary>
    /// <param name="applyImmediately">If true, applying data object settings is performed immediately. If false, has to be performed somewhere else.</param>
    /// <returns>True if the user pressed the OK or true returned from <paramref name="applyImmediately"/>, false otherwise.</returns>
    bool EditArea(bool applyImmediately = true);

    /// <summary>
    /// Check whether the user clicked the Apply or OK button, or whether it is time to perform Apply logic
    /// without awaiting for user actions.
    /// </summary>
    /// <returns>True if it is possible to perform Apply logic, false otherwise.</returns>
    bool CanApply();
}
