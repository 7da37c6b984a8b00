/*
 * Builds DocumentIdentity values from the document types in use and decides when two identities
 * mean the same document. IsTheSameAs taking two identities holds the one comparison rule. Its
 * overloads for IDocumentInfo and RT_Workspace.IDocument first turn their arguments into
 * identities and then call it. FindDocument uses the same rule when it searches a project's
 * documents.
 */
using System.IO;
using System.Linq;
using Melnotro.Comments.Helpers;
using RT_ClientServerInterface;
using RT_Workspace;

namespace Melnotro.Comments.Contracts.Model
{
    public static class DocumentIdentityRules
    {
        public static DocumentIdentity GetIdentity(this IDocumentInfo documentInfo)
        {
            return new DocumentIdentity(
                documentInfo.DocumentUniqueId,
                documentInfo.DocumentName,
                documentInfo.DocumentKind);
        }

        public static DocumentIdentity GetIdentity(this RT_Workspace.IDocument document)
        {
            var documentId = document.DM_DocumentID();

            // We need to resolve original document name
            //
            var documentFileName = document.DM_FileName();
            // Only the file name part is kept, so a path like a\b\Main.doc becomes Main.doc, and
            // comparing by name ignores folders.
            var documentName = Path.GetFileName(documentFileName);

            var documentKind = document.DM_DocumentKind();
            return new DocumentIdentity(documentId, documentName, documentKind);
        }

        public static DocumentIdentity GetIdentity(this IServerDocument document)
        {
            // The source document is cast to RT_Workspace.IDocument, so a source that isn't one
            // throws InvalidCastException.
            return ((RT_Workspace.IDocument)document.GetSourceDocument()).GetIdentity();
        }

        public static RT_Workspace.IDocument FindDocument(RT_Workspace.IProject project, DocumentIdentity documentRef)
        {
            // BOM documents are never looked up by id, even when they have one. They fall through
            // to the scan, where IsTheSameAs makes any BOM document match.
            if (documentRef.HasDocumentId && documentRef.DocumentKind != "BOM")
            {
                return project.DM_GetDocumentByDocumentId(documentRef.DocumentID);
            }

            // Returns the first match in project order, or null if no document matches.
            return project.GetDocuments()
                .FirstOrDefault(doc => doc.IsTheSameAs(documentRef));
        }

        public static bool IsTheSameAs(this DocumentIdentity document1, DocumentIdentity document2)
        {
            // A BOM matches only another BOM, whatever the ids or names, so two BOM identities
            // with different ids still count as the same.
            if (document1.DocumentKind == "BOM"
                || document2.DocumentKind == "BOM")
            {
                return document1.DocumentKind == "BOM"
                       && document2.DocumentKind == "BOM";
            }

            // When both sides have an id, the ids decide alone. Two documents with the same name
            // but different ids are therefore different.
            if (!string.IsNullOrEmpty(document1.DocumentID) && !string.IsNullOrEmpty(document2.DocumentID))
            {
                return CommonHelper.SameText(document1.DocumentID, document2.DocumentID);
            }

            // If either side lacks an id, the names decide, and an empty name on either side means
            // no match.
            if (string.IsNullOrEmpty(document1.DocumentName) || string.IsNullOrEmpty(document2.DocumentName))
            {
                return false;
            }

            return CommonHelper.SameText(document1.DocumentName, document2.DocumentName);
        }

        public static bool IsTheSameAs(this DocumentIdentity reference, IDocumentInfo document)
        {
            return reference.IsTheSameAs(document.GetIdentity());
        }

        public static bool IsTheSameAs(this RT_Workspace.IDocument document, IDocumentInfo documentInfo)
        {
            return document.GetIdentity().IsTheSameAs(documentInfo);
        }

        public static bool IsTheSameAs(this RT_Workspace.IDocument document, DocumentIdentity reference)
        {
            return reference.IsTheSameAs(document.GetIdentity());
        }
    }
}
