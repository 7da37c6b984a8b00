/*
 * User record with GUID, login name, email, name parts and full name, organization GUID and name,
 * and an IsFromMyWorkspace flag.
 */
namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    public class User
    {
        public string GUID { get; set; }

        public string UserName { get; set; }

        public string Email { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string FullName { get; set; }

        public string OrganizationGUID { get; set; }

        public string OrganizationName { get; set; }

        public bool IsFromMyWorkspace { get; set; }
    }
}
