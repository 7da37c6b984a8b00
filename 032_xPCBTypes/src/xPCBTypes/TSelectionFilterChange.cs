using MelnotroSharp.BasicTypes;

namespace xPCBTypes;

/// <summary>
///     Selection change.<br />
///     Specifies the change that happened to the selection filters.
/// </summary>
[PublicAPI]
public enum TSelectionFilterChange : byte
{
    /// <summary>PCB_SelectionFilterInterface.CurrentFilter changed.</summary>
    CurrentFilter,

    /// <summary>PCB_SelectionFilterInterface.XXX Configuration added or deleted.</summary>
    Configs,

    /// <summary>PCB_SelectionFilterInterface.CurrentConfig changed.</summary>
    CurrentConfig,

    /// <summary> A selectable property changed.</summary>
    Selectability,

    /// <summary> A visible property changed.</summary>
    Visibility,

    /// <summary>PCB_SelectionFilterInterface.XXXLayerSet changed.</summary>
    LayerSet,
}
