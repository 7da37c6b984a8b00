/*
 * Carries a project's sharing permissions: whether the current user can share, and a list of
 * per-user access entries that cannot change after construction.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Melnotro.Comments.Contracts.Model
{
    /// <summary>
    /// Left out of code coverage; it only holds two settable properties.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ProjectPermissions
    {
        public bool CurrentUserCanShare { get; set; }

        public List<UserPermission> UserPermissions { get; set; }
    }

    public class UserPermission
    {
        public UserPermission(string userID, string userName, bool hasAccess)
        {
            UserId = userID;
            UserName = userName;
            HasAccess = hasAccess;
        }

        public string UserId { get; }

        public string UserName { get; }

        public bool HasAccess { get; }
    }
}
