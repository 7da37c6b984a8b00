/*
 * Path and request helpers: turning a document's full path into a path relative to its project
 * folder, and testing in-use requests and responses for emptiness. The request extensions treat
 * null document lists as empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Melnotro.Sdk.DxpAppServer.Contracts.InUseService;

namespace Melnotro.Dxp.Edms.InUseManager
{
    public static class Utility
    {
        public const string MultiboardProjectDocumentKind = "SystemDesign";
        public const string PcbProjectDocumentKind = "PcbProject";

        /// <summary>
        /// Fails with a message when either path is blank, the document path is not rooted or ends
        /// with a separator, or the document lies outside the folder. Example: folder "C:\Proj\"
        /// trims to "C:\Proj", and "C:\Proj\Sub\A.SchDoc" yields "Sub\A.SchDoc".
        /// </summary>
        public static bool TryGetDocumentRelativePath(string documentFullPath, string projectFolderPath,
            out string documentRelativePath, out string errorMessage) {
            documentRelativePath = null;
            errorMessage = null;

            // Ensure folder path doesn't end with trailing '\'
            projectFolderPath = projectFolderPath?.TrimEnd(Path.DirectorySeparatorChar);
            if (string.IsNullOrWhiteSpace(projectFolderPath)) {
                documentRelativePath = null;
                errorMessage = "Project folder path is not provided";
                return false;
            }
            projectFolderPath = Path.GetFullPath(projectFolderPath);

            if (string.IsNullOrWhiteSpace(documentFullPath)) {
                documentRelativePath = null;
                errorMessage = "Document full path is empty";
                return false;
            }
            if (!Path.IsPathRooted(documentFullPath)) {
                errorMessage = "Document full path is not rooted";
                return false;
            }
            documentFullPath = Path.GetFullPath(documentFullPath);
            if (documentFullPath.EndsWith(Path.DirectorySeparatorChar.ToString())) {
                errorMessage = "Document path looks like folder";
                return false;
            }
            // The separator check after the prefix keeps sibling folders out.
            // "C:\Project2\B.SchDoc" starts with "C:\Proj", but the next character is 'e', so it
            // is rejected.
            if (!documentFullPath.StartsWith(projectFolderPath) ||
                (documentFullPath.Length > projectFolderPath.Length &&
                 documentFullPath[projectFolderPath.Length] != Path.DirectorySeparatorChar)) {
                errorMessage = "Document is not contained in project folder";
                return false;
            }

            // Removing the prefix leaves a leading separator, which the trim drops; a document
            // path equal to the folder leaves nothing.
            documentRelativePath = documentFullPath.Remove(0, projectFolderPath.Length)
                .Trim().Trim(Path.DirectorySeparatorChar);
            if (string.IsNullOrEmpty(documentRelativePath)) {
                // We don't handle project itself in the same way as other documents
                errorMessage = "Document full path is the same as project folder path";
                documentRelativePath = null;
                return false;
            }
            return true;
        }
        /// <summary>
        /// True when Projects is null or no project lists any edited, viewed, observed or closed
        /// document.
        /// </summary>
        public static bool IsEmpty(this SetUserStateRequest setStateRequest)
        {
            return setStateRequest.Projects == null || 
                   !setStateRequest.Projects.SelectMany(p =>
                           (p.EditedDocuments ?? Enumerable.Empty<string>())
                           .Union(p.ViewedDocuments ?? Enumerable.Empty<string>())
                           .Union(p.ObservedDocuments ?? Enumerable.Empty<string>())
                           .Union(p.ClosedDocuments ?? Enumerable.Empty<string>()))
                       .Any();
        }

        /// <summary>
        /// Like IsEmpty, but it ignores closed documents and accepts a null request. A request that
        /// only closes documents is not empty, yet this returns false for it.
        /// </summary>
        public static bool RequiresNonEmptyResponse(this SetUserStateRequest setStateRequest) {
            return setStateRequest?.Projects != null && setStateRequest.Projects.SelectMany(p =>
                    (p.EditedDocuments ?? Enumerable.Empty<string>())
                    .Union(p.ViewedDocuments ?? Enumerable.Empty<string>())
                    .Union(p.ObservedDocuments ?? Enumerable.Empty<string>()))
                .Any();
        }

        /// <summary>
        /// True when Projects is null or every project's document list is empty.
        /// </summary>
        public static bool IsEmpty(this StatesRequest statesRequest)
        {
            return statesRequest.Projects == null || 
                   !statesRequest.Projects.SelectMany(p => p.Documents).Any();
        }

        /// <summary>
        /// Also true for a null response. A response that has projects counts as non-empty even
        /// when those projects hold no documents.
        /// </summary>
        public static bool IsEmpty(this StatesResponse statesResponse)
        {
            return statesResponse?.Projects == null ||
                   !statesResponse.Projects.Any();
        }
    }
}
