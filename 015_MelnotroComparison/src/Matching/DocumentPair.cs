/*
 * Holds a base document and a compared document as a read-only pair and turns them into text, so a
 * pair with file names A.doc and B.doc prints as A.doc-B.doc.
 */
using RT_Workspace;

namespace Melnotro.Comparison.Matching
{
    internal class DocumentPair
    {
        public DocumentPair(IDocument baseDocument, IDocument document)
        {
            BaseDocument = baseDocument;
            Document = document;
        }

        public IDocument BaseDocument { get; }
        public IDocument Document { get; }

        public override string ToString()
        {
            string baseDocFileName = BaseDocument?.DM_FileName();
            string docFileName = Document?.DM_FileName();

            if (!string.IsNullOrEmpty(baseDocFileName) && !string.IsNullOrEmpty(docFileName))
            {
                return baseDocFileName + "-" + docFileName;
            }

            // When both names are null or empty, including when both documents are null, the text
            // is the fixed word empty.
            if (string.IsNullOrEmpty(baseDocFileName) && string.IsNullOrEmpty(docFileName))
            {
                return "empty";
            }

            return baseDocFileName ?? docFileName;
        }
    }
}
