/*
 * Reports a harness connector whose type text breaks the naming rules. SyntaxErrorKind chooses
 * between an empty type and one containing forbidden characters. The kind is fixed at construction
 * and is only read when Description builds the message. The connector supplies the document path
 * and is the sole affected object.
 */
using System;
using System.Collections.Generic;
using RT_Workspace;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;

namespace Melnotro.Sch.Validation.Violations.Harnesses
{
    public class HarnessConnectorNameSyntax : BaseViolation
    {
        public enum SyntaxErrorKind
        {
            eEmpty,
            eIllegalCharacter
        }

        private readonly HarnessConnector harnessConnector;
        private readonly SyntaxErrorKind kind;

        public HarnessConnectorNameSyntax(TErrorKind errorKind, HarnessConnector harnessConnector, SyntaxErrorKind kind)
            : base(errorKind, TConnectionCode.Link)
        {
            this.harnessConnector = harnessConnector;
            this.kind = kind;
        }

        public override string Description()
        {
            switch (kind)
            {
                case SyntaxErrorKind.eEmpty:
                    return "Harness Connector Type cannot be blank";
                case SyntaxErrorKind.eIllegalCharacter:
                    return "Harness Connector Type " + harnessConnector.GetHarnessType() + " should not contain these characters [ ] { } . :";
                default:
                    // Any SyntaxErrorKind value outside the two named members, such as one cast
                    // from an integer, throws here instead of producing a message.
                    throw new ArgumentOutOfRangeException($"Unhandled value for syntax error kind: {kind}");
            }
        }

        public override string DocumentPath()
        {
            return harnessConnector.GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get { yield return harnessConnector; }
        }
    }
}
