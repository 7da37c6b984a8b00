namespace Melnotro.Dxp.Edms.InUseManager.Model
{
    /// <summary>
    /// Declaration order gives the values 0 to 3. Reordering the members changes them.
    /// </summary>
    public enum LocalDocumentAction
    {
        Observe,
        View,
        Edit,
        EditReadOnly
    }
}
