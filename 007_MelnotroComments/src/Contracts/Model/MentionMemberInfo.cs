/*
 * Represents the users and groups that can be mentioned. The abstract base holds tenant
 * membership, trustee type, name and id. The group variant stores the values it was given. The
 * user variant works out its name and id from a UserProfileInfo.
 */
using Melnotro.Comments.Helpers;
using Melnotro.Sdk.DxpAppServer.Common;

namespace Melnotro.Comments.Contracts.Model
{
    public class GroupMentionInfo : MentionMemberInfo
    {
        /// <summary>
        /// The trustee type comes from the caller, so one class serves every non-user type.
        /// </summary>
        public GroupMentionInfo(string id, string groupName, AclTrusteeType memberType, bool isTennantMember)
        {
            ID = id;
            MemberName = groupName;
            IsTennantMember = isTennantMember;
            MemberType = memberType;
        }

        public override string MemberName { get; }

        public override string ID { get; }
    }

    public class UserMentionInfo : MentionMemberInfo
    {
        public UserMentionInfo(UserProfileInfo userProfileInfo, bool isTennantMember)
        {
            UserInfo = userProfileInfo;
            IsTennantMember = isTennantMember;
            // A user entry always has trustee type User.
            MemberType = AclTrusteeType.User;
        }

        public UserProfileInfo UserInfo { get; }

        /// <summary>
        /// Yields null when no profile was given.
        /// </summary>
        public override string MemberName => UserInfo?.UserName;

        public override string ID
        {
            get
            {
                // With no profile the id is an empty string, while MemberName is null in the same
                // case.
                if (UserInfo == null) return string.Empty;

                // Uses UserID passed through AsNullIfEmpty, and falls back to GlobalUserID when
                // that yields null.
                return UserInfo.UserID.AsNullIfEmpty() ?? UserInfo.GlobalUserID;
            }
        }
    }

    public abstract class MentionMemberInfo
    {
        public bool IsTennantMember { get; set; }

        public abstract string MemberName { get; }

        public abstract string ID { get; }

        public AclTrusteeType MemberType { get; set; }
    }
}
