namespace Melnotro.Sch.Base.Cache
{
    /// <summary>
    /// The shared registry of open projects and their documents that the schematic parts resolve
    /// from the container.
    /// </summary>
    public interface IProjectReference
    {
    }
}
