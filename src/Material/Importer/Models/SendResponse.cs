/*
 * Pairs a boolean status with a text message, using lowercase property names.
 */
namespace Material.Importer.Models
{
    public class SendResponse
    {
        public bool status { get; set; }
        public string message { get; set; }
    }
}
