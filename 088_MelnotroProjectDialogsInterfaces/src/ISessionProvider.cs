namespace Melnotro.ProjectDialogs.Interfaces
{
    /// <summary>
    /// The session that service clients of the active connection are made with.
    /// </summary>
    public interface ISessionProvider
    {
        string GetSession();
    }
}
