#region Namespaces

using Newtonsoft.Json;

#endregion

namespace Material.Importer.Responses;

/// <summary>
///     Holds response data from a Login request.
///     class instances reflect JSON response structure
/// </summary>
internal class LoginResponse
{
    /// <summary>
    /// Explicit JsonProperty names keep the C# casing independent of the JSON keys.
    /// </summary>
    [JsonProperty("status")] public bool Status { get; set; }

    [JsonProperty("message")] public string Message { get; set; }

    [JsonProperty("token")] public string Token { get; set; }
}
