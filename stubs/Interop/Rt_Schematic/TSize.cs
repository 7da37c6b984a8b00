// Stand-in for the host's interop enum Rt_Schematic.TSize. Callers name the same size under several names: those share a value.
namespace Rt_Schematic
{
    public enum TSize
    {
        ST_ZeroSize,
        ST_Small,
        ST_Medium,
        ST_Large,
        eSmall = ST_Small,
        TSize_Smallest = ST_ZeroSize,
        eSize1 = ST_Small,
        eSizeSmall = ST_Small,
        eSiz10 = 8,
        eSiz18,
        sizXSmall = ST_ZeroSize,
        eSize_Small = ST_Small,
        eSmallest = ST_ZeroSize,
        eMedium = ST_Medium,
        eLarge = ST_Large,
        sSmall = ST_Small,
        Medium = ST_Medium,
        ESmall = ST_Small,
        eS0 = ST_ZeroSize,
        eS1 = ST_Small,
        Tiny = ST_ZeroSize,
        Small = ST_Small,
        Large = ST_Large,
        eZeroSize = ST_ZeroSize,
        eSmallestSize = ST_ZeroSize,
        eSmallSize = ST_Small,
        eMediumSize = ST_Medium,
        eLargeSize = ST_Large,
        tsSmallest = ST_ZeroSize,
        tsSmall = ST_Small,
        tsMedium = ST_Medium,
        tsLarge = ST_Large,
        eSize_NONE = 32
    }
}
