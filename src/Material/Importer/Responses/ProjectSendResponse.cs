/*
 * Carries a boolean status and a text message from a server reply.
 */
namespace Material.Importer.Responses;

public class ProjectSendResponse
{
    public bool status { get; set; }
    public string message { get; set; }
}
