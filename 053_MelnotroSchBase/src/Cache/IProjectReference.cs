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

        /// <summary>
        /// The compiler's document getters of a project: a logical document by path or by unique
        /// id, a physical one by path and room.
        /// </summary>
        void RegisterDocumentLogicalGetter(string projectFilePath, System.Func<string, object> getter);

        void RegisterDocumentLogicalByUniqueIdGetter(string projectFilePath, System.Func<string, object> getter);

        void RegisterDocumentPhysicalGetter(string projectFilePath, System.Func<string, string, object> getter);

        void UnregisterDocumentsProvider(string projectFilePath);

        /// <summary>
        /// The compiled physical document of the project's sheet in the room; null when the project
        /// has no getter or no such document.
        /// </summary>
        object GetPhysicalDocument(string projectFilePath, string documentPath, string physicalRoomName);
    }
}
