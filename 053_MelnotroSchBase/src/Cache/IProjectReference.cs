namespace Melnotro.Sch.Base.Cache
{
    /// <summary>
    /// The shared registry of open projects and their documents that the schematic parts resolve
    /// from the container.
    /// </summary>
    public interface IProjectReference
    {
        void RegisterProject(string projectFilePath, IProjectDocumentsRelation documents);

        void UnregisterProject(string projectFilePath);

        /// <summary>
        /// The file path of the registered project that holds the document; empty when none does.
        /// </summary>
        string FindProject(string documentPath);
    }
}
