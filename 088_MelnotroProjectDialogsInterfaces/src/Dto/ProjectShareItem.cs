/*
 * One sharing entry of a project: an ACLObject for the trustee and rights, plus display state
 * (ShareMember, optional AccessRights, edit flag, timestamp). Items are built from an ACLObject,
 * from a DefaultAcl turned into a Vault ACL, or by the two static factories.
 */
using Melnotro.Sdk.DxpAppServer;
using Melnotro.Sdk.DxpAppServer.Projects;
using Melnotro.Sdk.DxpAppServer.ProjectsProxy;
using System;

namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    public class ProjectShareItem
    {
        private const string EVERYONE_GUID = "044927FF-D489-11E1-A429-385E32E0CE67";

        public ShareMember Member { get; set; }
        public AccessRights? AccessRight { get; set; }
        public bool CanEdit { get; set; }
        public DateTime LastModifiedAt { get; set; }

        /// <summary>
        /// Read from Member, so Member must be set first or a NullReferenceException follows.
        /// Organization gives 0, owner user 1, everyone-in-team 2, group 3, non-owner user or any
        /// other kind 4.
        /// </summary>
        public int Priority
        {
            get
            {
                switch (Member.MemberType)
                {
                    case ShareProjectMemberType.Organization:
                        return 0;
                    case ShareProjectMemberType.User:
                        return Member.IsOwner ? 1 : 4;
                    case ShareProjectMemberType.EveryoneInTeam:
                        return 2;
                    case ShareProjectMemberType.Group:
                        return 3;
                    default:
                        return 4;
                }
            }
        }

        public ACLObject Acl { get; }

        public ProjectShareItem(ACLObject acl)
        {
            this.Acl = acl;
        }

        /// <summary>
        /// Copies rights and trustee type as ints plus the trustee GUID, and fixes ObjectType to
        /// "Vault".
        /// </summary>
        public ProjectShareItem(DefaultAcl acl)
        {
            Acl = new ACLObject()
            {
                AccessRights = (int)acl.AccessRights,
                ObjectType = "Vault",
                TrusteeGUID = acl.TrusteeGuid,
                TrusteeType = (int)acl.TrusteeType
            };
        }

        /// <summary>
        /// Returns a new item on each call; its ACL trustee GUID and member Id are both
        /// EVERYONE_GUID, trustee type is User, and no AccessRight is set.
        /// </summary>
        public static ProjectShareItem GetEveryoneInTeamShareItem() =>
            new ProjectShareItem(new ACLObject { TrusteeType = (int)UserType.User, TrusteeGUID = EVERYONE_GUID, ObjectType = "Vault" })
            {
                Member = new ShareMember(EVERYONE_GUID, ShareProjectMemberType.EveryoneInTeam, true),
                AccessRight = null,
            };

        public static ProjectShareItem GetOrganizationShareItem(string organizationName)
        {
            // Passes the static organizationACL, names the member after the given organization and
            // marks it as not a tenant member.
            return new ProjectShareItem(organizationACL)
            {
                Member = new ShareMember(string.Empty, ShareProjectMemberType.Organization, false)
                {
                    Name = organizationName
                },
            };
        }

        private static readonly ACLObject organizationACL = new ACLObject()
        {
            TrusteeType = (int)UserType.Organisation,
            TrusteeGUID = string.Empty,
            ObjectType = "Vault"
        };
    }
}
