namespace Melnotro.Designer.InteractiveProperties.Common.Contracts
{
    /// <summary>
    /// The vault item revision a linked object is updated to.
    /// </summary>
    public class UpdateItemRevisionData
    {
        public string VaultGuid { get; set; }
        public string ItemGuid { get; set; }
        public string RevisionGuid { get; set; }
        public string RevisionHrid { get; set; }
        public string VaultHrid { get; set; }
    }
}
