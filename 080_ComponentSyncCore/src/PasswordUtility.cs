using System;
using System.Security.Cryptography;
using System.Text;

namespace ComponentSync.Core
{
    /// <summary>
    /// Passwords kept in a configuration are encrypted for the current user.
    /// </summary>
    public static class PasswordUtility
    {
        public static string Decrypt(string encryptedPassword) =>
            Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(encryptedPassword), null, DataProtectionScope.CurrentUser));
    }
}
