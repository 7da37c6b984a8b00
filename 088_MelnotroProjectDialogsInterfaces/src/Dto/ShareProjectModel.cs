/*
 * Collects the data for sharing one project. Plain settable properties hold server, vault and
 * project identity, while the two SetProjectData overloads fill the sharing fields from either a
 * server Project or a shared DTOSubject. The managed project GUID is not stored but fetched
 * through the delegate given to the constructor.
 */
using Melnotro.Sdk.DxpAppServer.Projects;
using Melnotro.Sdk.DxpAppServer.SharingServiceProxy;
using System.Collections.Generic;

namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    public class ShareProjectModel
    {
        private readonly System.Func<string> gettingManagedProject;

        public ShareProjectModel(System.Func<string> gettingManagedProject)
        {
            this.gettingManagedProject = gettingManagedProject;
        }

        public string ServerGuid { get; set; }

        public string ProjectName { get; set; }

        public string ProjectFullPath { get; set; }

        public string VaultGuid { get; set; }

        public string VaultHRID { get; set; }

        public bool IsSharedWithMe { get; set; }

        public bool IsSnapshotDisabled { get; set; }

        public IEnumerable<string> UsersToShare { get; set; }

        public int SharingControl { get; set; }

        public bool CanUpdateSharingControl { get; set; }

        public string CreatedByGuid { get; set; }

        public string RepositoryGuid { get; set; }

        public string RepositoryPath { get; set; }

        public string SubjectID { get; set; }

        public string TennantID { get; set; }

        /// <summary>
        /// Invokes the delegate on every call, so the value is never cached; the constructor does
        /// not check for null, so a null delegate fails only here.
        /// </summary>
        public string ManagedProjectGUID() => gettingManagedProject.Invoke();

        /// <summary>
        /// A null argument leaves every property unchanged. Copies sharing control (null becomes
        /// 0), the update right, creator and repository fields; SubjectID and TennantID stay as
        /// they were.
        /// </summary>
        public void SetProjectData(Project projectData)
        {
            if (projectData is null)
            {
                return;
            }
            SharingControl = projectData.SHARINGCONTROL ?? 0;
            CanUpdateSharingControl = projectData.CanUpdateSharingControl;
            CreatedByGuid = projectData.CREATEDBYGUID;
            RepositoryGuid = projectData.REPOSITORYGUID;
            RepositoryPath = projectData.REPOSITORYPATH;
        }

        /// <summary>
        /// A null argument returns early. The SharingControl enum is cast to int, SubjectID and
        /// TennantID come from Id and SourceId, and repository fields stay untouched; properties
        /// both overloads set keep the value of the later call.
        /// </summary>
        public void SetProjectData(DTOSubject sharedProjectData)
        {
            if (sharedProjectData is null)
            {
                return;
            }

            SharingControl = (int)sharedProjectData.SharingControl;
            CanUpdateSharingControl = sharedProjectData.CanUpdateSharingControl;
            CreatedByGuid = sharedProjectData.CreatedBy;
            SubjectID = sharedProjectData.Id;
            TennantID = sharedProjectData.SourceId;
        }
    }
}
