/*
 * Reports conflicting harness definitions for one harness type. It holds the connector that
 * triggered the check, the connectors sharing the type, and the matching definitions. The message
 * reads the type from the first connector in the list, so that list must not be empty. The path
 * comes from the detected connector, and the affected objects join definitions and connectors.
 */
using System.Collections.Generic;
using System.Linq;
using RT_Workspace;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Compilation.DesignExtensions;
using Melnotro.Sch.Interfaces.Design;

namespace Melnotro.Sch.Validation.Violations.Harnesses
{
    public class HarnessDefinitionConflict : BaseViolation
    {
        private readonly HarnessConnector detectedHarness;
        private readonly List<HarnessConnector> harnessConnectors;
        private readonly List<HarnessDefinitionInfo> harnessDefinitions;

        public HarnessDefinitionConflict(TErrorKind errorKind, HarnessConnector detectedHarness,
            List<HarnessConnector> harnessConnectors, List<HarnessDefinitionInfo> harnessDefinitions)
            : base(errorKind, TConnectionCode.Link)
        {
            this.detectedHarness = detectedHarness;
            this.harnessConnectors = harnessConnectors;
            this.harnessDefinitions = harnessDefinitions;
        }

        public override string Description()
        {
            return "Conflicting Harness Definition for " + harnessConnectors[0].GetHarnessType();
        }

        public override string DocumentPath()
        {
            return detectedHarness.GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get
            {
                // Concat<CoreObject> upcasts the definitions, and Cast brings the connectors to
                // the same element type so the two sequences can be joined. Definitions come
                // first.
                return harnessDefinitions.Concat<CoreObject>(harnessConnectors.Cast<CoreObject>());
            }
        }
    }
}
