/*
 * Reports that more than one top-level document exists and which one was chosen. The chosen
 * document supplies the message and the document path. The list of candidate documents is returned
 * as the affected objects.
 */
using System.Collections.Generic;
using RT_Workspace;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;

namespace Melnotro.Sch.Validation.Violations.Documents
{
    public class MultipleTopLevelDocuments : BaseViolation
    {
        private readonly SchematicData chosenDocument;
        private readonly List<SchematicData> documents;

        public MultipleTopLevelDocuments(SchematicData chosenDocument, List<SchematicData> documents)
            : base(TErrorKind.MultipleTopLevelDocuments, TConnectionCode.Link)
        {
            this.chosenDocument = chosenDocument;
            this.documents = documents;
        }

        public override string Description()
        {
            return "Multiple top level documents: " + chosenDocument.GetFileName() + " has been used";
        }

        public override string DocumentPath()
        {
            return chosenDocument.GetFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            // This is the caller's own list instance, so later changes to it show up here.
            get { return documents; }
        }
    }
}
