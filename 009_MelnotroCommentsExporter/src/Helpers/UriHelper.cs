/*
 * Builds a link to the project's comments report web page, with the release GUID added as a query
 * parameter.
 */
using Melnotro.Comments.Exporter.UI.Models;
using RT_Workspace;

namespace Melnotro.Comments.Exporter.Helpers
{
    public static class UriHelper
    {
        /// <summary>
        /// The project's web page, opened at the release.
        /// </summary>
        public static string ConstructReleaseUrl(IProject project, RevisionModel revision)
        {
            var url = project?.DM_GetWebURL(string.Empty, "CommentsReport");
            if (string.IsNullOrEmpty(url))
            {
                return url;
            }

            // Example: page becomes page?release=G, and page?a=1 becomes page?a=1&release=G. A
            // null or empty base URL is returned unchanged.
            return url + (url.Contains("?") ? "&" : "?") + "release=" + revision.GUID;
        }
    }
}
