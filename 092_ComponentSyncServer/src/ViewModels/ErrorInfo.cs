/*
 * Immutable pair of brief and detailed error texts; null arguments become empty strings, so
 * neither property is ever null.
 */
namespace ComponentSync.Server.ViewModels
{
    public class ErrorInfo
    {
        public ErrorInfo(string briefError, string detailedError)
        {
            BriefErrorText = briefError ?? string.Empty;
            DetailedErrorText = detailedError ?? string.Empty;
        }

        public string BriefErrorText { get; }
        public string DetailedErrorText { get; }
    }
}
