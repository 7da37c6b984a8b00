namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    /// <summary>
    /// How the active workspace is reached.
    /// </summary>
    public enum WorkspaceConnectionType
    {
        Cloud,
        Custom,
        DxpServer,
        DxpServerManual,
        Enterprise,
        ManagedMelnotroCloud,
        ManagedOnPrem
    }
}
