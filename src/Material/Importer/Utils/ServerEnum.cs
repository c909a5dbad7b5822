/*
 * Names three server options, numbered 0, 1 and 2 in declaration order.
 */
namespace Material.Importer.Utils
{
    public enum ServerEnum
    {
        Production, Local, Herd
    }
}
