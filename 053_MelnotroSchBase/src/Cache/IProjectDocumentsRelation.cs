namespace Melnotro.Sch.Base.Cache
{
    /// <summary>
    /// Which documents belong to a project, by full path.
    /// </summary>
    public interface IProjectDocumentsRelation
    {
        bool ContainsByPath(string documentPath);
    }
}
