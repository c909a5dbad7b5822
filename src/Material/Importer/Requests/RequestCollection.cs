/*
 * Defines request bodies; LoginRequest serializes its two properties under the lowercase JSON keys
 * email and password.
 */
using Material.Importer.Responses;
using Newtonsoft.Json;

namespace Material.Importer.Requests
{
    class LoginRequest
    {
        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }
    }

    class DataRequest
    {
    }
}
