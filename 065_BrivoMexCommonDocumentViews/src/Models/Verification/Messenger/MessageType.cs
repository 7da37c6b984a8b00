/*
 * Severity of a verification message: informational or error.
 */
namespace BrivoMex.Common.DocumentViews.Models.Verification.Messenger
{
    public enum MessageType
    {
        Information,
        Error
    }
}
