namespace SelsaRix.GarmeTia.Models
{
    /// <summary>
    /// The tokens an authorization code is exchanged for; expires_in is in seconds.
    /// </summary>
    public class TokenInfo
    {
        public string access_token;
        public string refresh_token;
        public long expires_in;
    }
}
