#region Namespaces

#endregion

namespace Material.Importer.Responses;

/// <summary>
///     Holds response data and reflects SendRequest response json.
///     class instances reflect JSON response structure
/// </summary>
internal class SendResponse
{
    public bool Status { get; set; }

    public string Message { get; set; }

    /// <summary>
    /// Each collection arrives as a JSON string and is written to its cache file unchanged.
    /// </summary>
    public string Materials { get; set; }

    public string Categories { get; set; }

    public string Suppliers { get; set; }
}
