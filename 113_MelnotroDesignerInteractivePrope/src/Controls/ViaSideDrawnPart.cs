/*
 * Enumerates the segment kinds used when drawing one side of a via. After None, each via kind
 * (plain, micro, skip, inverted skip, inverted micro) has Start, Stop, Pass and Connect members
 * plus members for transitions into other kinds.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls
{
    /// <summary>
    /// Members have no explicit values, so they number from zero in declaration order. Inserting a
    /// member shifts every later value.
    /// </summary>
    public enum ViaSideDrawnPart
    {
        None,

        // ViaStart-ViaStop
        ViaStart,
        ViaStop,
        ViaPass,
        ViaConnect,
        ViaToVia,
        ViaToMicroVia,
        ViaToSkipVia,

        // MicroViaStart-MicroViaStop
        MicroViaStart,
        MicroViaStop,
        MicroViaPass,
        MicroViaConnect,
        MicroViaToVia,
        MicroViaToMicroVia,
        MicroViaToSkipVia,

        // SkipViaStart-SkipViaStop
        SkipViaStart,
        SkipViaStop,
        SkipViaPass,
        SkipViaConnect,
        SkipViaToVia,
        SkipViaToMicroVia,
        SkipViaToSkipVia,

        /// <summary>
        /// These transition members sit after the skip-via group rather than inside their own
        /// source kind's group, so their numbers follow SkipViaToSkipVia.
        /// </summary>
        ViaToInvertedSkip,
        ViaToInvertedMicroVia,
        MicroViaToInvertedSkip,
        MicroViaToInvertedMicroVia,

        SkipViaToInvertedSkip,
        SkipViaToInvertedMicroVia,

        // InvertedSkipViaStart-InvertedSkipViaStop
        InvertedSkipViaStart,
        InvertedSkipViaStop,
        InvertedSkipViaPass,
        InvertedSkipViaConnect,
        InvertedSkipViaToVia,
        InvertedSkipViaToMicroVia,
        InvertedSkipViaToSkipVia,
        InvertedSkipViaToInvertedSkipVia,
        InvertedSkipViaToInvertedMicroVia,

        // InvertedMicroViaStart-InvertedMicroViaStop
        InvertedMicroViaStart,
        InvertedMicroViaStop,
        InvertedMicroViaPass,
        InvertedMicroViaConnect,
        InvertedMicroViaToVia,
        InvertedMicroViaToMicroVia,
        InvertedMicroViaToSkipVia,
        InvertedMicroViaToInvertedSkipVia,
        InvertedMicroViaToInvertedMicroVia,
    }
}
