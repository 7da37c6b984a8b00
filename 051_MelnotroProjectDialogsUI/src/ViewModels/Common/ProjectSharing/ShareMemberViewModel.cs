/*
 * Prepares one member a project is shared with (a user, group, organization or guest group) for
 * display. It derives the shown name, the description and the first letter, and chooses between an
 * avatar, an icon brush and a default icon. The avatar is downloaded only when Avatar is first
 * read, through a PropertyLoader. A failed download sets isFailedLoadAvatar and raises change
 * notifications, so the bound view switches to another icon.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.Sdk.DxpAppServer;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.UI.Core;

namespace Melnotro.ProjectDialogs.UI.ViewModels.Common.ProjectSharing
{
    /// <summary>
    /// Лицо, с которым расшарен проект (группа, организация, пользователь)
    /// </summary>
    public class ShareMemberViewModel : NotifyPropertyChangedBase
    {
        private readonly ShareMember member;
        /// <summary>
        /// Both values are built on first read and then reused; firstCharUserNameFactory reads
        /// userNameFactory, so the user name is composed only once.
        /// </summary>
        private readonly Lazy<string> userNameFactory;
        private readonly Lazy<char> firstCharUserNameFactory;
        private readonly IActiveConnectionProvider connectionProvider;
        /// <summary>
        /// Set only when a download fails and never cleared, so HasAvatar and UseDefaultIcon stay
        /// in their fallback state for this instance.
        /// </summary>
        private bool isFailedLoadAvatar;
        private PropertyLoader<BitmapImage> avatar;

        public ShareMemberViewModel(ShareMember member, IActiveConnectionProvider connectionProvider)
        {
            this.member = member;
            this.connectionProvider = connectionProvider;

            userNameFactory = new Lazy<string>(GetUserName);
            firstCharUserNameFactory = new Lazy<char>(GetFirstCharOfUserName);
        }

        /// <summary>
        /// Участник, с которым расшарен проект (группа, организация, пользователь)
        /// </summary>
        public ShareMember Member => member;

        /// <summary>
        /// Отображаемое имя
        /// </summary>
        public string Name
        {
            get
            {
                // Специальный пользователь Guest
                if (member.MemberType == ShareProjectMemberType.GuestUserGroup)
                {
                    // Labels the guest group by connection type: "Workspace Members" on a
                    // workspace, otherwise "Everyone in the team".
                    return connectionProvider.IsWorkspace ? "Workspace Members" : "Everyone in the team";
                }

                // Для пользователей дополняем имя фамилией, если она доступна
                if (member.MemberType == ShareProjectMemberType.User)
                {
                    return userNameFactory.Value;
                }

                return member.Name;
            }
        }

        /// <summary>
        /// Имя пользователя
        /// </summary>
        public string UserName => member.UserName;

        /// <summary>
        /// Первый символ имени пользователя
        /// </summary>
        public char FirstCharOfName => firstCharUserNameFactory.Value;

        /// <summary>
        /// Описание пользователя, группы или организации
        /// </summary>
        public string Description
        {
            get
            {
                switch (member.MemberType)
                {
                    case ShareProjectMemberType.GuestUserGroup:
                        return string.Empty;
                    case ShareProjectMemberType.User:
                        return member.Email;
                    case ShareProjectMemberType.Group:
                        return "Role";
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Wraps a non-empty description in parentheses. Example: a group gives "(Role)", and a
        /// guest group gives an empty string rather than "()".
        /// </summary>
        public string FormatedDescription => string.IsNullOrEmpty(Description) ? string.Empty : "(" + Description + ")";

        public string IconBrush => member.DefaultIconBrush;
        public bool HasIconBrush => !string.IsNullOrEmpty(member.DefaultIconBrush);
        /// <summary>
        /// True only when there is no icon brush and either no picture name or a failed download; a
        /// brush therefore always wins over the default icon.
        /// </summary>
        public bool UseDefaultIcon => string.IsNullOrEmpty(member.DefaultIconBrush) && (string.IsNullOrEmpty(member.ProfilePictureName) || isFailedLoadAvatar);

        public ShareProjectMemberType ShareMemberType => member.MemberType;

        /// <summary>
        /// Является ли участник пользователем
        /// </summary>
        public bool IsUser => ShareMemberType == ShareProjectMemberType.User;

        /// <summary>
        /// Является ли участник группой
        /// </summary>
        public bool IsGroup => ShareMemberType == ShareProjectMemberType.Group;

        public bool IsUserOrGroup => ShareMemberType == ShareProjectMemberType.User || ShareMemberType == ShareProjectMemberType.Group;

        public bool HasAvatar
        {
            get
            {
                if (string.IsNullOrEmpty(member.ProfilePictureName))
                {
                    return false;
                }

                return !isFailedLoadAvatar;
            }
        }

        /// <summary>
        /// Аватар пользователя
        /// </summary>
        public PropertyLoader<BitmapImage> Avatar => avatar ?? (avatar = new PropertyLoader<BitmapImage>(GetAvatarImageAsync));

        private async Task<BitmapImage> GetAvatarImageAsync()
        {
            var url = GetProfilePictureUrl();
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }

            try
            {
                using (var clientHandler = new HttpClientHandler())
                {
                    using (var httpClient = new HttpClient(clientHandler))
                    {
                        clientHandler.Proxy = ClientUtils.GetClienWebProxy(url);
                        // The response is copied into memory because BitmapImage with OnLoad
                        // decodes the whole stream at EndInit, after which the memory stream can
                        // be disposed.
                        var stream = await httpClient.GetStreamAsync(url);
                        
                        var source = new BitmapImage();

                        using (var memoryStream = new System.IO.MemoryStream())
                        {
                            await stream.CopyToAsync(memoryStream);
                            memoryStream.Seek(0, System.IO.SeekOrigin.Begin);

                            source.BeginInit();
                            source.CacheOption = BitmapCacheOption.OnLoad;

                            source.StreamSource = memoryStream;
                            source.EndInit();
                            // Freezing lets the image be used from a thread other than the one
                            // that decoded it.
                            source.Freeze();
                        }

                        return source;
                    }
                }
            }
            catch
            {
                isFailedLoadAvatar = true;
                OnPropertyChanged("HasAvatar");
                OnPropertyChanged(HasIconBrush ? "HasAvatar" : "UseDefaultIcon");//Вызываем для использования иконки вместо аватара, если она есть

                return null;
            }
        }

        private string GetProfilePictureUrl()
        {
            if (string.IsNullOrEmpty(member.ProfilePictureName))
            {
                return null;
            }

            // Keeps only the scheme, host and port of the service URL and replaces its path.
            // Global-id members use "UserPic" and others "ids/UserPic", and a 48x48 size is always
            // requested.
            var workspaceUri = new Uri(member.UseGlobalIds ? connectionProvider.GetGlobalIdsServiceUrl() : connectionProvider.GetIdsServiceUrl());

            var builder = new UriBuilder(workspaceUri.Scheme, workspaceUri.Host, workspaceUri.Port)
            {
                Query = $"picName={member.ProfilePictureName}&size=px48x48",
                Path = member.UseGlobalIds ? "UserPic" : "ids/UserPic"
            };

            return builder.ToString();
        }

        private char GetFirstCharOfUserName()
        {
            if (!string.IsNullOrEmpty(userNameFactory.Value))
            {
                // Example: FirstName "a", an empty LastName and UserName "u1" give "a u1", so the
                // letter is 'A'.
                return char.ToUpper(userNameFactory.Value.FirstOrDefault());
            }

            return '?';
        }

        private string GetUserName()
        {
            // Replaces each missing part with UserName on its own, then joins the two parts with
            // one space.
            var firstName = string.IsNullOrEmpty(member.FirstName) ? member.UserName : member.FirstName;
            var lastName = string.IsNullOrEmpty(member.LastName) ? member.UserName : member.LastName;

            return firstName + " " + lastName;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
