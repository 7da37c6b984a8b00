/*
 * Result of a preview request: a success flag, an error message on failure, a URL or identifier
 * string, and raw preview bytes when available.
 */
using Melnotro.Edp.ComponentSearch.Interfaces.WhereUsed;

namespace Melnotro.Edp.ComponentSearch.ServerWrapper.WhereUsed
{
    public class WhereUsedPreview : IWhereUsedPreview
    {
        public string Url { get; set; }
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
        public byte[] Data { get; set; }
    }
}
