/*
 * Caches remote user details keyed by user GUID. Missing or flagged users are loaded from a
 * workspace directory client and, when a cloud session exists, enriched with their global
 * accounts. EnsureUsersLoadedAsync picks the GUIDs under a lock on the cache and runs both queries
 * on a worker thread. It then resolves avatars in parallel through LoadProfilePicturesAsync and
 * finally stores one RemoteUserInfo per user. GetUserFromCache only reads the cache and never
 * triggers a load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Melnotro.Dxp.Edms.InUseManager.Model;
using Melnotro.Sdk.DxpAppServer;

namespace Melnotro.Dxp.Edms.InUseManager.Services
{
    public class UsersService
    {
        /// <summary>
        /// Working record for one user during a single load: the workspace account, the optional
        /// global account, the chosen picture name and the local avatar path.
        /// </summary>
        private class UserData
        {
            public IDSUser WorkspaceUser { get; set; }
            public IDSUser GlobalUser { get; set; }
            public string ProfilePictureName { get; set; }
            public string DownloadedProfilePictureFileName { get; set; }
        }

        private const IDSClient.UserPictureSize PictureSize = IDSClient.UserPictureSize.Large;

        private readonly IDSClient idsClient;
        private readonly IDSClient idsCloudClient;
        /// <summary>
        /// Every access locks on this dictionary, because picture downloads run on thread-pool
        /// threads and may touch it.
        /// </summary>
        private readonly Dictionary<string, RemoteUserInfo> users = new Dictionary<string, RemoteUserInfo>();
        private readonly Logger log = new Logger();

        public UsersService(IDSClient idsClient, IDSClient idsCloudClient, string userProfileImagesDirectoryPath)
        {
            this.idsClient = idsClient;
            this.idsCloudClient = idsCloudClient;
            UserProfileImagesDirectoryPath = userProfileImagesDirectoryPath;
        }

        public string UserProfileImagesDirectoryPath { get; }

        public async Task EnsureUsersLoadedAsync(IEnumerable<string> userGuids, CancellationToken cancellationToken)
        {
            List<string> userGuidsToLoad;
            lock (users)
            {
                // Takes requested GUIDs not yet cached, plus cached users flagged
                // NeedUpdateAccount. Example: if A is cached, C is cached and flagged, and the
                // request is A and B, the result is B then C.
                userGuidsToLoad = userGuids.Where(g => !users.ContainsKey(g)).ToList();
                userGuidsToLoad.AddRange(users.Where(g => g.Value.NeedUpdateAccount).Select(s => s.Key).Except(userGuidsToLoad));
            }

            // When nothing needs fetching, the method returns before either client is contacted.
            if (userGuidsToLoad.Count == 0)
            {
                return;
            }

            var userDataList = await Task.Run(() =>
            {
                // If cancellation is requested here, the Task.Run task ends as canceled and the
                // await rethrows.
                cancellationToken.ThrowIfCancellationRequested();
                var userAccounts = new List<UserData>();
                try
                {
                    // One exact query covers all selected GUIDs, with their count as the second
                    // argument.
                    var loadedUsers = idsClient.QueryUsersDetails(new IDSUserFilter
                    {
                        UserIds = userGuidsToLoad,
                        Exact = true,
                        GetExtraData = false
                    }, userGuidsToLoad.Count);
                    userAccounts.AddRange(loadedUsers.Records.Select(u => new UserData { WorkspaceUser = u }));

                    // GUIDs with no returned record are only logged and are never cached, so later
                    // calls request them again.
                    var invalidUserGuids = userGuidsToLoad.Where(i => loadedUsers.Records.All(u => u.UserId != i)).ToList();
                    if (invalidUserGuids.Any())
                    {
                        log.Warn("Cannot load details for users " + string.Join(", ", invalidUserGuids));
                    }
                }
                catch (Exception e)
                {
                    log.Error(e, "Cannot load details for users " + string.Join(", ", userGuidsToLoad));
                    // A failed workspace query returns the list collected so far, which is empty
                    // when the query itself threw. The method then returns before any picture or
                    // cache work.
                    return userAccounts;
                }

                // Without a cloud client or a session ID, users keep only their workspace data.
                if (idsCloudClient == null || string.IsNullOrEmpty(idsCloudClient.SessionID))
                {
                    return userAccounts;
                }

                cancellationToken.ThrowIfCancellationRequested();

                // Only accounts linked to a global GUID take part in the cloud query.
                var usersWithGlobalIds = userAccounts.Where(u => u.WorkspaceUser.GlobalUserGuid != null).ToList();
                var globalIds = usersWithGlobalIds.Select(i => i.WorkspaceUser.GlobalUserGuid).ToList();
                try
                {
                    var globalAccounts = idsCloudClient.QueryUsersDetails(new IDSUserFilter()
                    {
                        UserIds = globalIds,
                        Exact = true,
                        GetExtraData = false
                    }, globalIds.Count);

                    foreach (var userAccount in usersWithGlobalIds)
                    {
                        var globalAccount = globalAccounts.Records.FirstOrDefault(u => u.UserId == userAccount.WorkspaceUser.GlobalUserGuid);
                        if (globalAccount != null)
                        {
                            userAccount.GlobalUser = globalAccount;
                        }
                        else
                        {
                            log.Warn(
                                $"Cannot load global info user {userAccount.WorkspaceUser.UserName} (GlobalID: {userAccount.WorkspaceUser.GlobalUserGuid}).");
                        }
                    }
                }
                catch (Exception e)
                {
                    // Cloud failures are only warnings; the workspace data gathered above is still
                    // returned.
                    log.Warn(e, "Cannot load details for global users " + string.Join(", ", userGuidsToLoad));
                }

                return userAccounts;
            }, cancellationToken);

            if (userDataList.Count == 0)
            {
                return;
            }

            // Pictures are resolved before the cache is filled, so each stored RemoteUserInfo gets
            // its avatar path.
            await LoadProfilePicturesAsync(userDataList, cancellationToken);

            cancellationToken.ThrowIfCancellationRequested();

            lock (users)
            {
                foreach (var userData in userDataList)
                {
                    // The global account is preferred for the avatar color, with the workspace
                    // account as fallback.
                    var workspaceUser = userData.GlobalUser ?? userData.WorkspaceUser;
                    System.Drawing.Color color;
                    try
                    {
                        // DefaultAvatarBrush is parsed as an HTML color such as "#FF0000". A value
                        // that cannot be parsed is logged and replaced by cyan.
                        color = System.Drawing.ColorTranslator.FromHtml(workspaceUser.DefaultAvatarBrush);
                    }
                    catch (Exception e)
                    {
                        log.Warn(e, $"Failed to get color for user '{workspaceUser.UserName} ({workspaceUser.UserId})'");
                        color = System.Drawing.Color.Cyan;
                    }
                    var userInfo = new RemoteUserInfo(userData.WorkspaceUser, userData.GlobalUser,
                        userData.DownloadedProfilePictureFileName, color);
                    // Indexer assignment overwrites an existing entry, so flagged users get a
                    // fresh RemoteUserInfo.
                    users[userInfo.UserGuid] = userInfo;
                }
            }
        }

        public RemoteUserInfo GetUserFromCache(string userGuid)
        {
            lock (users)
            {
                // Returns null for unknown GUIDs rather than loading them.
                return users.TryGetValue(userGuid, out var userInfo) ? userInfo : null;
            }
        }

        private async Task LoadProfilePicturesAsync(List<UserData> userData, CancellationToken cancellationToken)
        {
            var tasks = new List<Task>();
            foreach (var userDataItem in userData)
            {
                // One thread-pool task runs per user. Errors other than cancellation are logged
                // inside the task, so Task.WhenAll fails only through cancellation.
                var task = Task.Run(() =>
                {
                    try
                    {
                        var loadFromGlobal = false;
                        // The workspace picture name wins and the global one is the fallback;
                        // loadFromGlobal records that the global source was chosen.
                        if (string.IsNullOrEmpty(userDataItem.WorkspaceUser.ProfilePictureName))
                        {
                            if (userDataItem.GlobalUser == null ||
                                string.IsNullOrEmpty(userDataItem.GlobalUser.ProfilePictureName))
                            {
                                userDataItem.ProfilePictureName = null;
                            }
                            else
                            {
                                userDataItem.ProfilePictureName = userDataItem.GlobalUser.ProfilePictureName;
                                loadFromGlobal = true;
                            }
                        }
                        else
                        {
                            userDataItem.ProfilePictureName = userDataItem.WorkspaceUser.ProfilePictureName;
                        }

                        if (string.IsNullOrEmpty(userDataItem.ProfilePictureName))
                        {
                            return;
                        }

                        cancellationToken.ThrowIfCancellationRequested();

                        // Example: workspace user u1 gives the mask "u1.*", which matches a file
                        // like u1.png saved by an earlier download.
                        var avatarFileMask = (loadFromGlobal
                                                 ? userDataItem.WorkspaceUser.GlobalUserGuid
                                                 : userDataItem.WorkspaceUser.UserId) + ".*";
                        var downloadedFile =
                            Directory.EnumerateFiles(UserProfileImagesDirectoryPath, avatarFileMask).FirstOrDefault();
                        // A file found on disk is recorded, but the download below still runs and
                        // may overwrite it with fresh data.
                        if (!string.IsNullOrEmpty(downloadedFile))
                        {
                            userDataItem.DownloadedProfilePictureFileName = downloadedFile;
                        }

                        cancellationToken.ThrowIfCancellationRequested();

                        LoadProfilePicture(loadFromGlobal, userDataItem);
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception e)
                    {
                        log.Error(e,
                            $"Unexpected error while downloading avatar for user {userDataItem.WorkspaceUser.UserName} ({userDataItem.WorkspaceUser.UserId}).");
                    }
                }, cancellationToken);

                tasks.Add(task);
            }

            await Task.WhenAll(tasks.ToArray());
        }

        private void LoadProfilePicture(bool loadFromGlobal, UserData userDataItem)
        {
            // Client, account and file-name base all follow the same source choice, so the saved
            // file matches the mask used in the disk search.
            var client = loadFromGlobal ? idsCloudClient : idsClient;
            var user = loadFromGlobal ? userDataItem.GlobalUser : userDataItem.WorkspaceUser;
            var directoryName = loadFromGlobal ? userDataItem.WorkspaceUser.GlobalUserGuid : userDataItem.WorkspaceUser.UserId;

            try
            {
                var pictureData = client.DowloadUserProfilePicture(user, PictureSize);
                if (pictureData.Length == 0)
                {
                    // Empty picture data clears any path found on disk, leaving the user without
                    // an avatar.
                    userDataItem.DownloadedProfilePictureFileName = null;
                    return;
                }

                string extension;
                // The stream is filled with the downloaded bytes, then rewound so Image.FromStream
                // reads from the start.
                using (var imgStream = new MemoryStream(new byte[pictureData.Length]))
                {
                    imgStream.Write(pictureData, 0, pictureData.Length);
                    imgStream.Position = 0;

                    using (var img = System.Drawing.Image.FromStream(imgStream))
                    {
                        var encoder = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders()
                            .FirstOrDefault(x => x.FormatID == img.RawFormat.Guid);

                        if (encoder == null)
                        {
                            log.Error(
                                $"Cannot find encoder for avatar picture for {user.UserName} ({user.UserId}). Unknown format: {img.RawFormat}");
                            // An unknown format returns without saving and keeps any path already
                            // found on disk.
                            return;
                        }

                        // FilenameExtension is a list such as "*.JPG;*.JPEG;*.JPE". Taking the
                        // first entry, trimming the asterisk and lowering the case gives ".jpg".
                        extension = encoder.FilenameExtension.Split(';').First().TrimStart('*').ToLower();
                    }
                }

                var fileName = Path.Combine(UserProfileImagesDirectoryPath, directoryName + extension);
                File.WriteAllBytes(fileName, pictureData);
                userDataItem.DownloadedProfilePictureFileName = fileName;

                // Marks an already cached entry as updated. On a user's first load nothing
                // matches, because the cache is filled only after all pictures finish.
                lock (users)
                {
                    if (users.TryGetValue(userDataItem.WorkspaceUser.UserId, out var userInfo))
                    {
                        userInfo.AccountWasUpdated();
                    }
                }
            }
            catch (Exception e)
            {
                log.Warn(e, $"Cannot load avatar for user {user.UserName} ({user.UserId}).");
            }
        }
    }
}
