namespace Melnotro.Dxp.Edms.InUseManager.Model
{
    /// <summary>
    /// What changed on one document in a server update.
    /// </summary>
    public class RemoteDocumentStateChangeReport
    {
        public string RelativePath { get; set; }
        public ChangeType ChangeTypes { get; set; }
    }
}
