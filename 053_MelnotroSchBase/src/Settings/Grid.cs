namespace Melnotro.Sch.Base.Settings;

/// <summary>
/// One snap grid preset: whether it is on, and its size in internal units.
/// </summary>
public class Grid
{
    public bool On { get; set; }
    public int Size { get; set; }
}
