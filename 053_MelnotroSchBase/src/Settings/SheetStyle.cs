namespace Melnotro.Sch.Base.Settings;

/// <summary>
/// Size, zones and margin of one sheet style, in internal units.
/// </summary>
public struct SheetStyle
{
    public int XSize;
    public int YSize;
    public int XZones;
    public int YZones;
    public int MarginWidth;
}
