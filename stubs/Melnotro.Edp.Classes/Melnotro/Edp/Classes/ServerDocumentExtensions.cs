// Stand-in for the host's Melnotro.Edp.Classes.ServerDocumentExtensions: snippet placement reported to analytics.
using RT_ClientServerInterface;

namespace Melnotro.Edp.Classes
{
    public static class ServerDocumentExtensions
    {
        public static void PlaceSnippetWithAnalytics(this IServerDocumentExpandable document, string dataFullFileName, string vaultGuid,
            string itemRevisionGuid, IServerDocumentView view, bool placeAsBlock)
        {
            document.PlaceSnippet(dataFullFileName, vaultGuid, itemRevisionGuid, view, placeAsBlock);
            Melnotro.Dxp.Classes.Analytics.TrackServerScopeFeature("Snippets", $"Place.{document.GetKind()}");
        }
    }
}
