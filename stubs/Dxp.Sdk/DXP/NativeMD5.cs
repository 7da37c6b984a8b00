// Stand-in for the host SDK's DXP.NativeMD5: the MD5 digest through the framework's MD5.
namespace DXP
{
    public static class NativeMD5
    {
        public static byte[] GetHash(byte[] bytes)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                return md5.ComputeHash(bytes);
            }
        }
    }
}
