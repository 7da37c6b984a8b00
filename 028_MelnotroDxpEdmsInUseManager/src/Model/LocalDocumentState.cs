namespace Melnotro.Dxp.Edms.InUseManager.Model
{
    /// <summary>
    /// A document of a locally open project. OriginalRelativePath is the path under version
    /// control before a rename or move; the server knows the document by it.
    /// </summary>
    public class LocalDocumentState
    {
        public string FullPath { get; set; }
        public string RelativePath { get; set; }
        public string OriginalRelativePath { get; set; }
        public LocalDocumentAction UserAction { get; set; } = LocalDocumentAction.Undefined;
        public bool VcsModified { get; set; }
        public bool VcsOutDated { get; set; }

        public override string ToString() => $"{RelativePath} [{UserAction}]";
    }
}
