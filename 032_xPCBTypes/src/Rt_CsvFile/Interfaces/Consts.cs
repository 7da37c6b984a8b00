/*
 * Declares an empty, member-less Consts class for the CSV interfaces namespace.
 */
namespace Rt_CsvFile.Interfaces
{
    public class Consts
    { }
}
