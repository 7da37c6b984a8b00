namespace SelsaRix.GarmeTia.Models
{
    /// <summary>
    /// An OAuth token response; expires_in is in seconds.
    /// </summary>
    public class AccessTokenInfo
    {
        public string access_token;
        public string token_type;
        public long expires_in;
    }
}
