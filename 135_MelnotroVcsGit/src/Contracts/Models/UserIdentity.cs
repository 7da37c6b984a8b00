/*
 * Name and email passed to pull, push and commit calls and to GetAuthor.
 */
namespace Melnotro.Vcs.Git.Contracts.Models
{
    public class UserIdentity
    {
        public string Name { get; set; }

        public string Email { get; set; }
    }
}
