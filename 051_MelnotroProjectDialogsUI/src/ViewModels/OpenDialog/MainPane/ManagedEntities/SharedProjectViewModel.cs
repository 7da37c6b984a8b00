/*
 * Wraps a sharing-service subject as a managed project entity for projects shared with the current
 * user. The base entity takes the subject's original timestamp, original id and name. The wrapper
 * keeps the subject to answer project, subject and tenant id queries. Repository and server
 * project details are assigned later through internal setters, and the derived RepositoryGuid,
 * RepositoryPath and ProjectHRID return empty strings until then.
 */
using Melnotro.Sdk.DxpAppServer.SharingServiceProxy;
using Melnotro.Sdk.DxpAppServer.VcsServiceProxy;
using System;


namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities
{
    public class SharedProjectViewModel : ManagedEntityViewModel, ProjectDialogs.Interfaces.IManagedProject
    {
        private readonly DTOSubject subj;

        public SharedProjectViewModel(DTOSubject subj ) : base(
            new ProjectDialogs.Interfaces.Dto.ServerEntity()
            {
                CREATEDAT = subj.OriginalTimestamp,
                GUID = subj.OriginalId,
                HRID = subj.Name
            } )
        {
            this.subj = subj;
            // Stays false until code in the same assembly sets it through the internal setter.
            IsRepositoryParamsSet = false;
        }

        public string CreatedByFirstName
        {
            get; set;
        }
        public string CreatedByLastName
        {
            get; set;
        }

        public DateTime OriginalTimestamp
        {
            get; internal set;
        }
        /// <summary>
        /// When both names are null this returns " ", not an empty string.
        /// </summary>
        public string CreatedBy {
            get
            {
                return CreatedByFirstName + " " + CreatedByLastName;
            }
        }

        public string Description
        {
            get; internal set;
        }

        public string ProjectType
        {
            get; internal set;
        }

        public string ImageSrc
        {
            get; internal set;
        }

        public string RepositoryGuid
        {
            get
            {
                // Returns empty while either the repository info or the subject is missing.
                if (ProjectRepo == null || subj == null)
                {
                    return string.Empty;
                }
                // An external repository's GUID is used as is. Any other GUID gets the tenant id
                // and an underscore in front, so tenant "t1" and GUID "g" give "t1_g".
                return ProjectRepo.IsExternal == 1 ? ProjectRepo.GUID : GetTennantId() + "_" + ProjectRepo.GUID;
            }
        }


        public string RepositoryPath
        {
            get
            {
                return ServerProject?.RepositoryPath ?? string.Empty;
            }
        }


        public string ProjectHRID
        {
            get
            {
                return ProjectRepo?.HRID ?? string.Empty;
            }
        }

        public bool IsRepositoryParamsSet
        {
            get; internal set;
        }

        public VcsRepositoryInfo ProjectRepo
        {
            get;internal set;
        }

        public Sdk.DxpAppServer.Projects.Project ServerProject
        {
            get;internal set;
        }

        public bool CanDownload
        {
            get; internal set;
        }
        
        /// <summary>
        /// Always true for this type, since every instance comes from a sharing subject.
        /// </summary>
        public bool IsSharedWithMe
        {
            get {
                return true;
            }
        }

        public string GetProjectID()
        {
            return subj?.OriginalId;
        }
        public string GetSubjectId()
        {
            return subj?.Id;
        }

        /// <summary>
        /// The tenant id is the subject's SourceId, which RepositoryGuid uses as its prefix for
        /// non-external repositories.
        /// </summary>
        public string GetTennantId()
        {
            return subj?.SourceId;
        }
    }
}
