namespace Melnotro.Dxp.Edms.InUseManager.Model
{
    /// <summary>
    /// Declaration order gives the values 0 to 3. Reordering the members changes them.
    /// Undefined (Zero) is no state at all. A document that is not open is observed (None), also
    /// when it is modified on disk (Modified); an open modified one is edited (EditModified). The
    /// modification itself is in LocalDocumentState.VcsModified.
    /// </summary>
    public enum LocalDocumentAction
    {
        Undefined = -1,
        Zero = Undefined,
        Observe = 0,
        None = Observe,
        Modified = Observe,
        View,
        Edit,
        EditModified = Edit,
        EditReadOnly
    }
}
