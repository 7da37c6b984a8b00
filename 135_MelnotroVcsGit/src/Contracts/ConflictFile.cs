namespace Melnotro.Vcs.Git.Contracts
{
    public enum ConflictType
    {
        None,
        Modified,
        DeletedByUs,
        DeletedByThem,
        DeletedByBoth
    }

    public enum ConflictState
    {
        UseMe,
        UseServer
    }

    /// <summary>A conflicted file shown to the user; State is the side the user chose, null while undecided.</summary>
    public class ConflictFile
    {
        public ConflictFile(object conflict, string filePath, ConflictType conflictType)
        {
            Conflict = conflict;
            FilePath = filePath;
            ConflictType = conflictType;
        }

        public object Conflict { get; }

        public string FilePath { get; }

        public ConflictType ConflictType { get; }

        public ConflictState? State { get; set; }
    }
}
