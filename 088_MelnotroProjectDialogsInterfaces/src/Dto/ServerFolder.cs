/*
 * Server folder record: parent GUID, child folders, folder type as both a GUID and a FolderType,
 * description, creator and modifier names; IFoldersProvider.GetFoldersTreeAsync returns a root of
 * this type.
 */
using Melnotro.ProjectDialogs.Interfaces.Enums;
using System.Collections.Generic;

namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    public class ServerFolder : ServerEntity
    {
        public string ParentGuid { get; set; }

        public List<ServerFolder> Subfolders { get; set; }

        public string FolderTypeGuid { get; set; }

        public FolderType Type { get; set; }

        public string Description { get; set; }

        public string CreatedByName { get; set; }

        public string LastModifiedByName { get; set; }
    }
}
