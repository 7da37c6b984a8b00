/*
 * Encodes a string with Encoding.Default, hashes it with NativeMD5 and returns the digest as
 * uppercase hex, two digits per byte, so byte 0x0A becomes "0A".
 */
using System.Text;
using DXP;

namespace Melnotro.Sch.DataModel.Utils
{
    public static class RtMD5Ex
    {
        public static string FullStringMD5Digest(string s)
        {
            return GetMd5Hash(Encoding.Default.GetBytes(s));
        }



        private static string GetMd5Hash(byte[] bytes)
        {
            byte[] hash = NativeMD5.GetHash(bytes);
            StringBuilder stringBuilder = new StringBuilder();
            foreach (byte b in hash)
            {
                stringBuilder.Append(b.ToString("X2"));
            }
            return stringBuilder.ToString();
        }
    }
}
