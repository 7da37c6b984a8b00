using System;
using System.Security.Cryptography;
using System.Text;

namespace PDNA.Common
{
    public static class StringUtils
    {
        /// <summary>
        /// The MD5 hash of the text's UTF-8 bytes in Base64, so callers strip '=' and '/' to use it
        /// in HTML ids and links.
        /// </summary>
        public static string CalculateMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                return Convert.ToBase64String(md5.ComputeHash(Encoding.UTF8.GetBytes(input)));
            }
        }
    }
}
