using System;
using System.Security.Cryptography;
using System.Text;

namespace Melnotro.Portal.Class
{
    /// <summary>
    /// Keeps the remembered password in the options encrypted for the current Windows user.
    /// </summary>
    public static class EncryptUtil
    {
        public static string EncryptPassword(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                return string.Empty;
            }

            return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.CurrentUser));
        }

        /// <summary>
        /// A value that is empty or can't be decrypted (another user's, or damaged) gives an empty
        /// password.
        /// </summary>
        public static string DecryptPassword(string encryptedPassword)
        {
            if (string.IsNullOrEmpty(encryptedPassword))
            {
                return string.Empty;
            }

            try
            {
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(encryptedPassword), null, DataProtectionScope.CurrentUser));
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException)
            {
                return string.Empty;
            }
        }
    }
}
