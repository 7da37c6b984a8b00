/*
 * Gives comment objects two lazy user-profile loaders, wired in the constructor to abstract
 * methods that derived classes supply. LoadUserInfoAsync fetches one user through the user
 * manager, using the project info of the project comment service. It then wraps that user in a
 * view model resolved from the container.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Melnotro.Comments.Contracts.DataProvider;
using Melnotro.Comments.Contracts.Services;
using Melnotro.Comments.UI.Utilities;
using Melnotro.Controls.Wpf;

namespace Melnotro.Comments.UI.Models
{
    /// <summary>
    /// Shared base of thread and comment view models: the author and last editor load lazily, by
    /// user id through the user manager of the thread's project.
    /// </summary>
    public abstract class CommentObjectBaseViewModel : NotifyPropertyChangedBase
    {
        protected CommentObjectBaseViewModel(IComponentContext container, IUserManagerService userManagerService,
            IProjectCommentServiceInternal projectCommentService)
        {
            Container = container;
            UserManagerService = userManagerService;
            ProjectCommentService = projectCommentService;

            // Nothing loads until a loader's Value is first read, so building many view models
            // does not query the user manager. The abstract methods are bound here, before derived
            // constructors run, but called only later.
            AuthorUserInfoLoader = new LazyProperty<UserProfileViewModel>(LoadAuthorUserInfo);
            ModifiedByUserInfoLoader = new LazyProperty<UserProfileViewModel>(LoadModifiedbyUserInfo);
        }

        protected IComponentContext Container { get; }

        protected IUserManagerService UserManagerService { get; }

        public IProjectCommentServiceInternal ProjectCommentService { get; }

        public LazyProperty<UserProfileViewModel> AuthorUserInfoLoader { get; protected set; }

        public LazyProperty<UserProfileViewModel> ModifiedByUserInfoLoader { get; protected set; }

        protected abstract Task<UserProfileViewModel> LoadAuthorUserInfo(CancellationToken cancelToken);

        protected abstract Task<UserProfileViewModel> LoadModifiedbyUserInfo(CancellationToken cancelToken);

        /// <summary>
        /// An empty id, or one the user manager does not know, gives null.
        /// </summary>
        protected async Task<UserProfileViewModel> LoadUserInfoAsync(CancellationToken cancelToken, string userId)
        {
            if(string.IsNullOrEmpty(userId))
            {
                return null;
            }

            // A null project comment service passes null project info, and only the first user
            // returned is used.
            var users = await UserManagerService.GetUsersInfoByID(new[] { userId }, ProjectCommentService?.ProjectInfo);
            // Cancellation is checked after the lookup returns, so a cancelled load throws instead
            // of giving a profile; LazyProperty catches and logs the exception.
            cancelToken.ThrowIfCancellationRequested();

            var userInfo = users?.FirstOrDefault();
            // The user info fills the profile view model's first constructor parameter, and the
            // container supplies the rest.
            return userInfo == null ? null : Container.Resolve<UserProfileViewModel>(new PositionalParameter(0, userInfo));
        }
    }
}
