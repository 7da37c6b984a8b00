/*
 * Holds three strings that Newtonsoft.Json writes as code, redirect_uri and code_verifier, the
 * fields of a PKCE code exchange.
 */
using Newtonsoft.Json;

namespace SelsaRix.GarmeTia.Models
{
    public class CodeExchangeRequest
    {
        [JsonProperty("code")]
        public string Code { get; set; }
        [JsonProperty("redirect_uri")]
        public string RedirectURI { get; set; }
        [JsonProperty("code_verifier")]
        public string CodeVerifier { get; set; }
    }
}
