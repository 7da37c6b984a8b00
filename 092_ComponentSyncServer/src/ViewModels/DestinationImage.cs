namespace ComponentSync.Server.ViewModels
{
    /// <summary>
    /// The picture of the destination: a cloud workspace (Everything) or a server (Database), and its state.
    /// </summary>
    public enum DestinationImage
    {
        Everything,
        EverythingWarning,
        EverythingError,
        EverythingFailure,
        Database,
        DatabaseWarning,
        DatabaseError,
        DatabaseFailure
    }
}
