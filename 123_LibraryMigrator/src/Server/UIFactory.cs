/*
 * Declares UIFactory as an IUIFactory implementation with no members of its own.
 */
namespace LibraryMigrator.Server
{
    public class UIFactory : Services.Interfaces.IUIFactory
    {
    }
}
