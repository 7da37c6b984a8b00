/*
 * Single shared store for copied harness data: a list of associated parts and a list of cavity
 * groups, each a list of part type and optional part pairs, plus checks for whether either holds
 * entries.
 */
using System.Collections.Generic;
using System.Linq;
using Rt_Schematic;

namespace InteractiveProperties.Providers.Harness.Views.Tools;

public sealed class HarnessClipboard
{
    #region Properties

    public static HarnessClipboard Instance { get; } = new();
    
    public List<ISch_HarnessComponent> AssociatedParts { get; }
    
    public List<List<(THarnessCavityPartType Type, ISch_HarnessComponent? Part)>> Cavities { get; }

    #endregion
    #region Constructors

    /// <summary>
    /// The private constructor leaves Instance as the only object; callers fill and clear the
    /// exposed lists directly.
    /// </summary>
    private HarnessClipboard()
    {
        AssociatedParts = new();
        Cavities = new();
    }

    #endregion
    #region Methods

    public bool HasAnyAssociatedPart()
    {
        return AssociatedParts.Any();
    }
    
    public bool HasAnyCavities()
    {
        return Cavities.Any();
    }
    
    #endregion
}
