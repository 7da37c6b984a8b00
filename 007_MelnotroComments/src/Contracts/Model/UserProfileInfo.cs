/*
 * Mutable holder of a user's profile data: names, email, tenant and global user ids, picture and
 * icon settings, the id service URL with its flag, and an untyped avatar object.
 */
namespace Melnotro.Comments.Contracts.Model
{
    public class UserProfileInfo
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string EmailAddress { get; set; }

        public string UserID { get; set; }

        public string GlobalUserID { get; set; }

        public string ProfilePictureName { get; set; }

        public string DefaultIconBrush { get; set; }

        public string UserName { get; set; }

        public string IdsServiceUrl { get; set; }

        public bool UseGlobalIDs { get; set; }

        public object Avatar { get; set; }
    }
}
