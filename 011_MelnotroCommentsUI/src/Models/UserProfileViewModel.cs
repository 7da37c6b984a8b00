/*
 * Presents a user profile for binding, computing the display name and its upper-case initial once
 * on first read. The avatar first uses an image already stored on the UserProfileInfo, otherwise
 * it downloads a 48x48 picture from the identity service. A static semaphore per user ID makes
 * concurrent loads of the same user wait for each other, so later ones find the stored image
 * instead of downloading again. A failed load makes HasAvatar false and re-raises it together with
 * UseDefaultIcon, so the UI can show a default icon.
 */
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.Helpers;
using Melnotro.Comments.UI.Utilities;
using Melnotro.Controls.Wpf;
using Melnotro.Sdk.DxpAppServer;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;

namespace Melnotro.Comments.UI.Models
{
    public class UserProfileViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Makes the check-then-add on pendingQueries atomic so two loads for one user never create
        /// two semaphores.
        /// </summary>
        private static readonly object addLock = new object();
        /// <summary>
        /// Shared by all instances and keyed by user ID; an entry only exists while a load for that
        /// user is in progress.
        /// </summary>
        private static readonly ConcurrentDictionary<string, SemaphoreSlim> pendingQueries = new ConcurrentDictionary<string, SemaphoreSlim>();

        protected readonly UserProfileInfo UserInfo;
        private readonly IUserConnectionsProvider connectionsProvider;
        private readonly Lazy<string> userNameFactory;
        private readonly Lazy<char> firstCharUserNameFactory;

        private PropertyLoader<ImageSource> avatar;
        private bool isFailedLoadAvatar;

        public UserProfileViewModel(UserProfileInfo userInfo, IUserConnectionsProvider connectionsProvider)
        {
            UserInfo = userInfo;
            this.connectionsProvider = connectionsProvider;

            userNameFactory = new Lazy<string>(GetUserNameDisplayString);
            firstCharUserNameFactory = new Lazy<char>(GetFirstCharOfUserName);
        }


        public bool IsUser(string userID)
        {
            if (string.IsNullOrEmpty(userID))
                return false;

            return userID.SameText(UserInfo.UserID) || userID.SameText(UserInfo.GlobalUserID);
        }

        public string UserNameDisplayString => userNameFactory.Value;

        public string UserName => UserInfo.UserName;

        public char FirstCharOfName => firstCharUserNameFactory.Value;

        public string IconBrush => UserInfo?.DefaultIconBrush;

        public string EmailAddress => UserInfo?.EmailAddress;

        /// <summary>
        /// The loader is created on first access and then reused.
        /// </summary>
        public PropertyLoader<ImageSource> AvatarLoader => avatar ?? (avatar = new PropertyLoader<ImageSource>(GetAvatarImageAsync));

        protected async Task<ImageSource> GetAvatarImageAsync()
        {
            if (string.IsNullOrEmpty(UserInfo?.ProfilePictureName))
                return null;

            // The image is stored on the UserProfileInfo, so it is shared by every view model
            // built on that same info object.
            if (UserInfo.Avatar != null)
                return (ImageSource)UserInfo.Avatar;

            var userId = UserInfo.GetUserID();
            SemaphoreSlim semaphore;

            lock (addLock)
            {
                if (!pendingQueries.TryGetValue(userId, out semaphore))
                {
                    semaphore = new SemaphoreSlim(1, 1);
                    pendingQueries.TryAdd(userId, semaphore);
                }
            }

            try
            {
                // Only one load per user ID runs at a time; the others wait here.
                await semaphore.WaitAsync();

                // Check again in there it may be loaded as a result of another query execution
                if (UserInfo.Avatar != null)
                    return (ImageSource)UserInfo.Avatar;

                var profilePictureUrl = GetProfilePictureUrl();
                if (string.IsNullOrEmpty(profilePictureUrl))
                    return null;

                // The proxy is chosen per picture URL before the request is sent.
                using (var clientHandler = new HttpClientHandler())
                using (var httpClient = new HttpClient(clientHandler))
                {
                    clientHandler.Proxy = ClientUtils.GetClienWebProxy(profilePictureUrl);
                    var bitmapData = await httpClient.GetByteArrayAsync(profilePictureUrl);
                    var avatarValue = (ImageSource)new ImageSourceConverter().ConvertFrom(bitmapData);
                    // Stored on the info object so that waiting loads and later instances reuse
                    // it.
                    UserInfo.Avatar = avatarValue;

                    return avatarValue;
                }
            }
            catch
            {
                // Any failure, including a bad URL, a network error or bad image data, ends up
                // here and switches the UI to the fallback icon.
                isFailedLoadAvatar = true;
                RaisePropertyChanged(nameof(HasAvatar));
                RaisePropertyChanged(nameof(UseDefaultIcon));
                return null;
            }
            finally
            {
                // Releases waiting loads and removes the entry, so a later load for this user
                // creates a new semaphore.
                semaphore.Release();
                pendingQueries.TryRemove(userId, out semaphore);
            }
        }

        /// <summary>
        /// The default icon is used only when there is neither an avatar nor an icon brush.
        /// </summary>
        public bool UseDefaultIcon => !HasAvatar && !HasIconBrush;

        public bool HasIconBrush =>
            !string.IsNullOrEmpty(UserInfo?.DefaultIconBrush);

        /// <summary>
        /// True as soon as a picture name exists, before any download, and becomes false only after
        /// a failed load.
        /// </summary>
        public bool HasAvatar => !string.IsNullOrEmpty(UserInfo?.ProfilePictureName) && !isFailedLoadAvatar;

        public string GetUserID() => UserInfo?.GetUserID();

        public bool IsMatch(string filter) => UserInfo?.IsMatch(filter) ?? false;

        #region Private Methods
        private string GetProfilePictureUrl()
        {
            // Keeps the scheme, host and port of either the global or the user's own identity
            // service URL and drops its path.
            var userUri = new Uri(UserInfo.UseGlobalIDs ? connectionsProvider.GetGlobalIDsServiceUrl() : UserInfo.IdsServiceUrl);
            var builder = new UriBuilder(userUri.Scheme, userUri.Host, userUri.Port)
            {
                Query = $"picName={UserInfo.ProfilePictureName}&size=px48x48",
                Path = (UserInfo.UseGlobalIDs) ? "UserPic" : "ids/UserPic"
            };
            return builder.ToString();
        }

        private string GetUserNameDisplayString()
        {
            return Utils.GetUserNameDisplayString(UserInfo);
        }

        /// <summary>
        /// Returns the upper-case first character of the display name, or '?' when the name is
        /// empty.
        /// </summary>
        private char GetFirstCharOfUserName()
        {
            if (!string.IsNullOrEmpty(userNameFactory.Value))
            {
                return char.ToUpper(userNameFactory.Value.FirstOrDefault());
            }
            else
            {
                return '?';
            }
        }
        #endregion
    }
}
