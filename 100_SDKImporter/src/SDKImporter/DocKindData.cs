namespace SDKImporter
{
    /// <summary>
    /// A kind of file an importer reads: its document kind, its name in the file dialog and its
    /// extension.
    /// </summary>
    public class DocKindData
    {
        public DocKindData(string docKind, string description, string extension)
        {
            DocKind = docKind;
            Description = description;
            Extension = extension;
        }

        public string DocKind { get; }
        public string Description { get; }
        public string Extension { get; }
    }
}
