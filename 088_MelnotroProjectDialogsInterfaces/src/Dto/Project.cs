/*
 * Server-side project record extending ServerEntity with name, description, creator and modifier
 * details, repository link, type and sharing fields; IProjectsProvider returns it, and
 * ProjectShareInfo and ShareProjectModel.SetProjectData consume it.
 */
using Melnotro.ProjectDialogs.Interfaces.Enums;

namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    public class Project : ServerEntity
    {
        public string NAME { get; set; }

        public string DESCRIPTION { get; set; }

        public string CreatorFirstName { get; set; }

        public string CreatorLastName { get; set; }

        public string CreatorUserName { get; set; }

        public string ModifiedByFirstName { get; set; }

        public string ModifiedByLastName { get; set; }

        public string ModifiedByUserName { get; set; }

        public string REPOSITORYGUID { get; set; }

        public string REPOSITORYPATH { get; set; }

        /// <summary>
        /// PROJECTTYPE holds the type as a raw string while Type holds it as the ProjectType enum;
        /// nothing in this class keeps the two in step.
        /// </summary>
        public string PROJECTTYPE { get; set; }

        public string CREATEDBYGUID { get; set; }

        public string LASTMODIFIEDBYGUID { get; set; }

        public int ACCESSTYPE { get; set; }

        public string SOURCEPROJECTGUID { get; set; }

        public ProjectType Type { get; set; }

        public ManagedProjectParameter[] Parameters { get; set; }

        public string FolderGuid { get; set; }

        /// <summary>
        /// Nullable; ShareProjectModel.SetProjectData turns a null here into 0.
        /// </summary>
        public int? SHARINGCONTROL { get; set; }

        public bool CanUpdateSharingControl { get; set; }

        public bool CanShare { get; set; }

        public bool CanDownload { get; set; }
    }
}
