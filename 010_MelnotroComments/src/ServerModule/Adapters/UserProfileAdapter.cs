/*
 * Read-only view of a UserProfileInfo for the host's IUserProfile; every getter returns the
 * matching model field unchanged. The thread adapter's GetAssignedTo creates these and compares
 * GetUserId with the thread's AssignedTo id to decide whether to reuse its cached profile.
 */
using Rt_Comments.Interfaces;

using Melnotro.Comments.Contracts.Model;

namespace Melnotro.Comments.ServerModule.Adapters
{
    class UserProfileAdapter : AdapterBase<UserProfileInfo>, IUserProfile
    {
        public UserProfileAdapter(UserProfileInfo adaptedObject)
            : base(adaptedObject)
        {
        }

        public string GetEmailAddress()
        {
            return this.AdaptedObject.EmailAddress;
        }

        public string GetFirstName()
        {
            return this.AdaptedObject.FirstName;
        }

        public string GetGlobalUserId()
        {
            return this.AdaptedObject.GlobalUserID;
        }

        public string GetLastName()
        {
            return this.AdaptedObject.LastName;
        }

        public bool GetUseGlobalIds()
        {
            return this.AdaptedObject.UseGlobalIDs;
        }

        public string GetUserId()
        {
            return this.AdaptedObject.UserID;
        }

        public string GetUserName()
        {
            return this.AdaptedObject.UserName;
        }
    }
}
