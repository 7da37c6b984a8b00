/*
 * Declares an empty Consts class with no members in this namespace.
 */
namespace RT_GeometryMaker
{
    public class Consts
    { }
}
