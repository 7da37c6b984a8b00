namespace Melnotro.Comments.Contracts
{
    /// <summary>
    /// Provides information of a server project
    /// </summary>
    public interface IProjectInfo
    {
        /// <summary>
        /// The unique identifier of the managed project.
        /// </summary>
        string ManagedProjectGUID { get; }

        /// <summary>
        /// The server this project belongs to.
        /// </summary>
        string ServerGUID { get; }

        bool IsSharedWithMe { get; }

        bool IsOffline { get; }

        bool IsFileless { get; }

        bool IsMultiboard { get; }

        /// <summary>
        /// Updates the shared state after a sharing change.
        /// </summary>
        void UpdateIsSharedWithMe(bool isSharedWithMe);
    }
}
