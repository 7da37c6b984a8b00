/*
 * Declares TaskDialog as an ITaskDialog implementation with no members of its own.
 */
namespace LibraryMigrator.Server.Dialogs
{
    public class TaskDialog : Services.Interfaces.ITaskDialog
    {
    }
}
