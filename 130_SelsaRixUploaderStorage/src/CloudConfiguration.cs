namespace SelsaRix.UploaderStorage
{
    /// <summary>
    /// A storage's OAuth settings as the configuration keeps them (JSON, field names as sent).
    /// </summary>
    public class CloudConfiguration
    {
        public string access_token;
        public string refresh_token;
        public long expires_in;
    }
}
