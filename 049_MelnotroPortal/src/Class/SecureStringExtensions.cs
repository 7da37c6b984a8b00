/*
 * Converts passwords between SecureString and plain strings.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Melnotro.Portal.Class
{
    public static class SecureStringExtensions
    {
        /// <summary>
        /// The plain text of a password; a null password gives null.
        /// </summary>
        public static string ToPassword(this SecureString password)
        {
            if (password == null)
            {
                return null;
            }

            IntPtr text = Marshal.SecureStringToGlobalAllocUnicode(password);
            try
            {
                return Marshal.PtrToStringUni(text);
            }
            finally
            {
                // The unmanaged copy is zeroed and freed in finally, even when building the string
                // throws.
                Marshal.ZeroFreeGlobalAllocUnicode(text);
            }
        }

        public static SecureString ToSecurePassword(this string password)
        {
            var securePassword = new SecureString();
            // A null string gives an empty SecureString rather than null.
            foreach (char c in password ?? string.Empty)
            {
                securePassword.AppendChar(c);
            }

            // The result is made read-only, so callers can't append further characters.
            securePassword.MakeReadOnly();
            return securePassword;
        }
    }
}
