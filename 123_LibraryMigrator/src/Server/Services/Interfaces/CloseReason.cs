namespace LibraryMigrator.Server.Services.Interfaces
{
    /// <summary>
    /// How a dialog was closed.
    /// </summary>
    public enum CloseReason
    {
        Ok,
        Cancel
    }
}
