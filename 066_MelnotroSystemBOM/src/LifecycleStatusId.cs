namespace Melnotro.SystemBOM
{
    /// <summary>Represents the supplier data lifecycle status.</summary>
    public enum LifecycleStatusId
    {
        /// <summary>
        /// The numeric values may be persisted, so existing members must keep their numbers and new
        /// ones go at the end.
        /// </summary>
        Unknown = 0,
        New = 1,
        Production = 2,
        NRND = 3,
        EOL = 4,
        Obsolete = 5,
    }
}
