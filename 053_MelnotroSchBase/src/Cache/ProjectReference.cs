namespace Melnotro.Sch.Base.Cache
{
    /// <summary>
    /// The registry instance that the data model's container hands out as IProjectReference.
    /// </summary>
    public class ProjectReference : IProjectReference
    {
    }
}
