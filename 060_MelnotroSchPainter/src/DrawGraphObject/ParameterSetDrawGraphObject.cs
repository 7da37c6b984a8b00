namespace Melnotro.Sch.Painter.DrawGraphObject
{
    /// <summary>
    /// A parameter set is drawn as a group: its own mark, then the parameters it holds.
    /// </summary>
    public class ParameterSetDrawGraphObject : ParametrizedGroupDrawGraphObject
    {
    }
}
