/*
 * Carries a password and a login; Newtonsoft.Json maps Login to the JSON name username.
 */
using Newtonsoft.Json;

namespace SelsaRix.GarmeTia.Models
{
    public class CredentialsRequest
    {
        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("username")]
        public string Login { get; set; }
    }
}
