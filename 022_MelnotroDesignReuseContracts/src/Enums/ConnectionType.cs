namespace Melnotro.DesignReuse.Contracts.Enums
{
    /// <summary>
    /// Unknown is the first member, so it is the default value.
    /// </summary>
    public enum ConnectionType
    {
        Unknown,
        Local,
        Cloud,
        OnPrem
    }
}
