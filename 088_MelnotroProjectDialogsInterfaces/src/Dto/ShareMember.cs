/*
 * Who a ProjectShareItem is shared with: Id, MemberType and IsTenantMember are fixed by the
 * constructor, while names, email, ownership and display fields are set afterwards.
 */
namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    public class ShareMember
    {
        /// <summary>
        /// isTenantMember defaults to true when omitted.
        /// </summary>
        public ShareMember(string id, ShareProjectMemberType memberType, bool isTenantMember = true)
        {
            Id = id;
            MemberType = memberType;
            IsTenantMember = isTenantMember;
        }
        public string Id { get; }
        public string UserName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string OrganizationName { get; set; }
        public string GlobalId { get; set; }
        public bool UseGlobalIds { get; set; }
        public string Name { get; set; }
        public bool IsYou { get; set; }
        public bool IsOwner { get; set; }
        public bool IsExternalUser { get; set; }
        public string Email { get; set; }
        public string ProfilePictureName { get; set; }
        public ShareProjectMemberType MemberType { get; }
        public bool IsTenantMember { get; }
        public string DefaultIconBrush { get; set; }

        /// <summary>
        /// Returns UserName when it is neither null nor empty; otherwise Email is returned
        /// unchecked, so when both are missing the result is whatever Email holds, possibly null.
        /// </summary>
        public string GetUserNameOrEmail()
        {
            if (!string.IsNullOrEmpty(UserName))
            {
                return UserName;
            }
            return Email;
        }
    }
}
