/*
 * Declares ModuleCommandSender implementing IModuleCommandSender, with no members of its own.
 */
namespace LibraryMigrator.Server.Services
{
    public class ModuleCommandSender : Interfaces.IModuleCommandSender
    {
    }
}
