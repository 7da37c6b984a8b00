// Stand-in for CredentialManagement.Credential: an entry of the Windows credential store, which this machine does not have, so no entry exists.
namespace CredentialManagement
{
    public class Credential
    {
        public Credential()
        {
        }

        public Credential(string username, string password)
        {
            Username = username;
            Password = password;
        }

        public string Target { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public bool Exists() => false;

        public bool Load() => false;
    }
}
