namespace Melnotro.Designer.InteractiveProperties.Common.Contracts
{
    /// <summary>
    /// The vault revision a reuse block is updated to, with the schematic and board snippets of
    /// that revision.
    /// </summary>
    public class UpdateReuseBlockItemRevisionData
    {
        public string VaultGuid { get; set; }
        public string VaultHrid { get; set; }
        public string ItemGuid { get; set; }
        public string RevisionGuid { get; set; }
        public string RevisionHrid { get; set; }
        public string SchSnippetItemGuid { get; set; }
        public string SchSnippetRevisionGuid { get; set; }
        public string SchSnippetRevisionHrid { get; set; }
        public string PcbSnippetItemGuid { get; set; }
        public string PcbSnippetRevisionGuid { get; set; }
        public string PcbSnippetRevisionHrid { get; set; }
    }
}
