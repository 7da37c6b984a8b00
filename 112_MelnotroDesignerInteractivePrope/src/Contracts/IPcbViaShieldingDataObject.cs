using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
/// <summary>
/// Via shielding settings that combine hole size, net, and drill pair choices.
/// </summary>
public interface IPcbViaShieldingDataObject : IHoleDataObject, ITemplateViaNetDataObject, IDrillPairsDataObject
{
    int RowSpacing { get; set; }
    bool Stagger { get; set; }
    int Distance { get; set; }
    int Grid { get; set; }
    int RowCount { get; set; }
    bool AddShielding { get; set; }
    bool AddClearanceCutout { get; set; }
    bool SelectedObjects { get; set; }
    int ObjectsCount { get; }
    int ViaPitch { get; set; }
    bool EqualPitch { get; set; }

    bool IsInner { get; set; }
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
