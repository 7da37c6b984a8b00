/*
 * Answers folder queries from one server folder tree, which is wrapped in lazy values and
 * flattened into a dictionary keyed by folder GUID with case-insensitive matching. Every public
 * method resolves GUIDs through GetFolderFromTreeAsync, so the first query awaits both the tree
 * and the map. A GUID that is not in the map gives an empty list or an empty path rather than an
 * error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Melnotro.Common.Wpf;
using Melnotro.ProjectDialogs.AFS.Utils;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.Interfaces.Enums;

namespace Melnotro.ProjectDialogs.AFS
{
    internal class ProjectFoldersProvider : IProjectFoldersProvider
    {
        private readonly IFoldersProvider folderProvider;

        /// <summary>
        /// The map's factory awaits the tree, so the map is always built from this same tree.
        /// </summary>
        private readonly AsyncLazy<ServerFolder> getFoldersTreeAsync;
        private readonly AsyncLazy<Dictionary<string, ServerFolder>> getTreeMapAsync;

        public ProjectFoldersProvider(IFoldersProvider folderProvider)
        {
            this.folderProvider = folderProvider;

            getFoldersTreeAsync = new AsyncLazy<ServerFolder>(folderProvider.GetFoldersTreeAsync);
            getTreeMapAsync = new AsyncLazy<Dictionary<string, ServerFolder>>(GetTreeMap);
        }

        public async Task<List<ServerFolder>> GetSubfoldersAsync(string folderGuid)
        {
            var folder = await GetFolderFromTreeAsync(folderGuid);
            // A GUID not in the map yields a new empty list; otherwise the tree's own Subfolders
            // list is returned, so changes a caller makes to it also change the cached tree.
            return folder?.Subfolders ?? new List<ServerFolder>();
        }

        public async Task<List<ServerFolder>> GetSubfoldersWithProjectsAsync(string folderGuid)
        {
            var subfolders = await GetSubfoldersAsync(folderGuid);

            if (subfolders.Count == 0)
            {
                return subfolders;
            }

            // This GUID is the Project key in Constants.FolderTypes. A subfolder qualifies when
            // it, or any folder below it, has that type.
            return subfolders.Where(subfolder => HasChildFolderOfType(subfolder, "7676A6A2-E325-4EA2-A627-200B29ED7DB5")).ToList();
        }

        public async Task<string> GetFolderPathAsync(string folderGuid)
        {
            var folderPath = new StringBuilder();

            // Walks up the ParentGuid links and puts each ancestor's HRID in front of the path.
            // For example, leaf "B" under "A" under root "R" gives "R\A\B". The walk stops at an
            // empty parent GUID or at a GUID not found in the map.
            while (!string.IsNullOrEmpty(folderGuid))
            {
                var folder = await GetFolderFromTreeAsync(folderGuid);

                if (folder == null)
                {
                    break;
                }

                if (folderPath.Length == 0)
                {
                    folderPath.Append(folder.HRID);
                }
                else
                {
                    folderPath.Insert(0, $"{folder.HRID}\\");
                }

                folderGuid = folder.ParentGuid;
            }

            return folderPath.ToString();
        }

        /// <summary>
        /// Depth-first and case-insensitive, and it also matches the folder itself, not only its
        /// descendants.
        /// </summary>
        private static bool HasChildFolderOfType(ServerFolder folder, string folderTypeGuid)
        {
            return string.Equals(folder.FolderTypeGuid, folderTypeGuid, StringComparison.OrdinalIgnoreCase) ||
                   folder.Subfolders.Any(subfolder => HasChildFolderOfType(subfolder, folderTypeGuid));
        }

        private async Task<Dictionary<string, ServerFolder>> GetTreeMap()
        {
            var root = await getFoldersTreeAsync;

            // Indexes the root together with everything SelectManyRecursive yields from its
            // subfolders. ToDictionary throws if two folders share a GUID that differs only in
            // letter case.
            return new[] { root }.Concat(root.Subfolders.SelectManyRecursive(subfolder => subfolder.Subfolders))
                       .ToDictionary(folder => folder.GUID, folder => folder, StringComparer.OrdinalIgnoreCase);
        }
        
        private async Task<ServerFolder> GetFolderFromTreeAsync(string folderGuid)
        {
            // GetFolderPathAsync never passes null because its loop checks first, but
            // GetSubfoldersAsync passes the caller's value straight through.
            if (folderGuid == null) throw new ArgumentNullException(nameof(folderGuid));

            var map = await getTreeMapAsync;

            // A missing key returns null, which callers treat as "not found".
            return map.TryGetValue(folderGuid, out var folder) ? folder : null;
        }
    }
}
