/*
 * Wraps one mention candidate, a user or a group, for the mention picker, providing its display
 * name, ID, placeholder text and search matching. For a user, a UserProfileViewModel is resolved
 * from the container on first use and cached. Two instances are equal when MemberID and
 * OriginalString both match. TextMentionModel only records where a mention sits in a text and what
 * replaces it.
 */
using Melnotro.Comments.Contracts.Model;
using Melnotro.Sdk.DxpAppServer.Common;
using Autofac;
using System;
using Melnotro.Comments.Helpers;
using Melnotro.Comments.UI.Utilities;
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.Services;
using System.Net.Http;
using Melnotro.Sdk.DxpAppServer;

namespace Melnotro.Comments.UI.Models
{
    public class MentionMemberViewModel
    {
        private readonly MentionMemberInfo memberInfo;
        private readonly IComponentContext container;

        private UserProfileViewModel userProfile;

        public MentionMemberViewModel(MentionMemberInfo memberInfo, IComponentContext container)
        {
            MemberName = memberInfo.MemberName;
            MemberType = memberInfo.MemberType;
            this.memberInfo = memberInfo;
            this.container = container;
        }

        public string MemberName { get; set; }

        public AclTrusteeType MemberType { get; }


        /// <summary>
        /// Only user mentions get a profile, created once with the UserInfo as the first
        /// constructor argument; groups and other kinds return null.
        /// </summary>
        public UserProfileViewModel UserProfile =>
             (memberInfo as UserMentionInfo) is UserMentionInfo userInfo ?
                 userProfile ?? (userProfile = container.Resolve<UserProfileViewModel>(new PositionalParameter(0, userInfo.UserInfo))) :
                 null;

        public string MemberNameString
        {
            get
            {
                switch (MemberType)
                {
                    case AclTrusteeType.User:
                        // Falls back to "User" when no profile could be built.
                        return UserProfile?.UserNameDisplayString ?? "User";
                    case AclTrusteeType.Group:
                        return MemberName;
                    default:
                        return "Unknown";
                }
            }
        }

        /// <summary>
        /// Users take the ID from their profile and groups take the group ID; any other kind of
        /// member gives an empty string.
        /// </summary>
        public string MemberID
        {
            get
            {
                if (memberInfo is UserMentionInfo)
                    return UserProfile.GetUserID();
                else if (memberInfo is GroupMentionInfo groupInfo)
                    return groupInfo.ID;

                return string.Empty;
            }
        }

        public string PlaceholderString
        {
            get
            {
                switch (MemberType)
                {
                    case AclTrusteeType.User:
                        return $"@{OriginalString}";
                    case AclTrusteeType.Group:
                        return $"{{@{OriginalString}}}";
                    default:
                        return null;
                }
            }
        }

        public string OriginalString => MemberName;

        /// <summary>
        /// Users use the profile's own matching; for others the name is searched case-insensitively
        /// for the text.
        /// </summary>
        public bool IsMatch(string searchText)
        {
            return UserProfile?.IsMatch(searchText) ?? OriginalString.ContainsExt(searchText, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Compares the ID and the name, so the same user from two separate MentionMemberInfo
        /// objects counts as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as MentionMemberViewModel;
            return other != null && MemberID == other.MemberID && OriginalString == other.OriginalString;
        }

        /// <summary>
        /// Built from the same two values as Equals, so equal instances give equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return CommonHelper.CombineHashCodes(CommonHelper.GetHashCode(MemberID), CommonHelper.GetHashCode(OriginalString));
        }
    }

    /// <summary>
    /// Describes one mention inside a text: StartIndex and Length locate it, and ReplaceString is
    /// the text that takes its place.
    /// </summary>
    public class TextMentionModel
    {
        public int StartIndex { get; set; }

        public int Length { get; set; }

        public string OriginalString { get; set; }

        public string ReplaceString { get; set; }

        public AclTrusteeType MentionType { get; set; }
    }
}
