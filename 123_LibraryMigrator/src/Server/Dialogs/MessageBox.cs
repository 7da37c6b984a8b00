/*
 * Declares MessageBox as an IMessageBox implementation with no members of its own.
 */
namespace LibraryMigrator.Server.Dialogs
{
    public class MessageBox : Services.Interfaces.IMessageBox
    {
    }
}
