/*
 * Holds one shared ADService, created once when the type initializes.
 */
namespace PDNA.Services
{
    public static class PDNAServiceProvider
    {
        public static IADService ADService { get; } = new ADService();
    }
}
