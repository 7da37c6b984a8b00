namespace Melnotro.Sch.Painter.DrawGraphObject
{
    /// <summary>
    /// A bus is drawn as a wire; the wire drawing takes the bus line widths for it.
    /// </summary>
    public class BusDrawGraphObject : WireDrawGraphObject
    {
    }
}
