using MelnotroSharp.BasicTypes;

namespace xPCBTypes;

/// <summary>
///     V3 Layer Pair.
/// </summary>
[PublicAPI]
public enum TV3_LayerPair : byte
{
    /// <summary>Top/bottom pair (through via).</summary>
    eV3_PairTopBottom,

    /// <summary>Top and inner layer 1 pair (blind via).</summary>
    eV3_PairTopMid1,

    /// <summary>Inner layers 2/3 pair (microvia).</summary>
    eV3_PairMid2Mid3,

    /// <summary>Inner layers 4/5 pair (microvia).</summary>
    eV3_PairMid4Mid5,

    /// <summary>Inner layers 6/7 pair (microvia).</summary>
    eV3_PairMid6Mid7,

    /// <summary>Inner layers 8/9 pair (microvia).</summary>
    eV3_PairMid8Mid9,

    /// <summary>Inner layers 10/11 pair (microvia).</summary>
    eV3_PairMid10Mid11,

    /// <summary>Inner layers 12/13 pair (microvia).</summary>
    eV3_PairMid12Mid13,

    /// <summary>Bottom and inner layer 14 pair (blind via).</summary>
    eV3_PairMid14Bottom,
}
