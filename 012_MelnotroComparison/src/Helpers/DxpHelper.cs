/*
 * Closes a document through the client and clears the caller's reference; a null reference is left
 * untouched.
 */
using RT_ClientServerInterface;

namespace Melnotro.Comparison.Helpers
{
    public static class DxpHelper
    {
        public static void CloseDocument(this IClient client, ref IServerDocument document)
        {
            if (document == null)
                return;

            // Passed without ref, this call reaches the client's own method, not this extension.
            client.CloseDocument(document);
            document = null;
        }
    }
}
