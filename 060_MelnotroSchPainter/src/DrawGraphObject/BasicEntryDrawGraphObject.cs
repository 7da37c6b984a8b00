namespace Melnotro.Sch.Painter.DrawGraphObject
{
    /// <summary>
    /// The base of the entries placed on a container's side; each kind draws its own mark and name.
    /// </summary>
    public class BasicEntryDrawGraphObject : DrawGraphObjectBase
    {
    }
}
