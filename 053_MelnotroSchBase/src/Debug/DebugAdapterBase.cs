namespace Melnotro.Sch.Base.Debug;

/// <summary>
/// The schematic parts' debug switches. A debug tool replaces Instance with its own adapter to
/// turn checks on; the plain adapter keeps them all off.
/// </summary>
public class DebugAdapterBase
{
    public static DebugAdapterBase Instance { get; set; } = new DebugAdapterBase();

    /// <summary>
    /// When on, a cached bounding rectangle is compared with a freshly computed one and a
    /// difference is logged.
    /// </summary>
    public virtual bool BoundingRectangleChecking => false;
}
