namespace Melnotro.Sch.Data.Project.Project
{
    /// <summary>
    /// A schematic document that a project lists.
    /// </summary>
    public class DocumentInfo
    {
        public DocumentInfo(string fullPath, bool isFree, string uniqueId)
        {
            FullPath = fullPath;
            IsFree = isFree;
            UniqueId = uniqueId;
        }

        public string FullPath { get; }

        /// <summary>
        /// True for a document that belongs to no project.
        /// </summary>
        public bool IsFree { get; }

        public string UniqueId { get; }

        /// <summary>
        /// The state the document is to be read in, where a caller set one.
        /// </summary>
        public Melnotro.Sch.Interfaces.Design.SchematicDataState? PredefinedState { get; set; }
    }
}
