/*
 * Declares an empty Consts class for the VFSTypes namespace.
 */
namespace VFSTypes
{
    public class Consts
    {
         
    }
}
