namespace Melnotro.Sch.Core.FileVersionInfo
{
    /// <summary>
    /// Which direction of version mismatch applies when a file was saved by a different application
    /// version.
    /// </summary>
    public enum CompatibilityType
    {
        BackwardCompatibility, // saved with downgrade, application version is newer (opening in newer version)
        ForwardCompatibility
    }
}
