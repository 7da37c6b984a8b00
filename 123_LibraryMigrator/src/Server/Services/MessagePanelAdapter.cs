/*
 * Declares MessagePanelAdapter implementing IMessagePanelAdapter, with no members of its own.
 */
namespace LibraryMigrator.Server.Services
{
    public class MessagePanelAdapter : Interfaces.IMessagePanelAdapter
    {
    }
}
