namespace ComponentSync.Core.Configuration
{
    /// <summary>
    /// The server a configuration synchronizes to, and the account it logs in with.
    /// </summary>
    public class ServerInfo
    {
        public string Name { get; set; }

        public string Address { get; set; }

        public string Description { get; set; }

        public bool IsCloud { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public bool IsPasswordEncrypted { get; set; }

        /// <summary>
        /// Encrypting the same password twice gives different text, so passwords are compared decrypted.
        /// </summary>
        public bool EqualsDisregardingPasswordEncryptionRandomness(ServerInfo other) =>
            other != null && Name == other.Name && Address == other.Address && Description == other.Description &&
            IsCloud == other.IsCloud && UserName == other.UserName && PlainPassword == other.PlainPassword;

        private string PlainPassword => IsPasswordEncrypted ? PasswordUtility.Decrypt(Password) : Password;

        public override string ToString() => Address;
    }
}
