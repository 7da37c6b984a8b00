/*
 * Reports a component violation that can grow to cover several parts. The constructor seeds the
 * list with one part and AddAffectedObject appends more. Both the message and the document path
 * come from the part with the smallest Location, so the report names one consistent anchor part
 * however many parts are added.
 */
using System.Collections.Generic;
using System.Linq;
using RT_Workspace;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Interfaces.Design;

namespace Melnotro.Sch.Validation.Violations.Components
{
    public class DeletedComponent : BaseViolation
    {
        private readonly List<Part> parts;
        private readonly string description;

        public DeletedComponent(TErrorKind errorKind, Part part, string description)
            : base(errorKind, TConnectionCode.Link)
        {
            this.parts = new List<Part> { part };
            this.description = description;
        }

        public override string Description()
        {
            // The parts are sorted by Location instead of taken in insertion order, so the anchor
            // part does not depend on the order in which parts were added.
            var firstPart = this.parts.OrderBy(p => p.Location).First();
            var desc = ObjectsDescriptorsUtils.GetComponentDescriptor(firstPart);
            var location = GetLocationInCorrectForm(firstPart.Location, firstPart.GetSchematicDisplaySystem());
            return desc + " at " + location + ": " + description;
        }

        public override string DocumentPath()
        {
            return this.parts.OrderBy(p => p.Location).First().GetSchematicFilePath();
        }

        public void AddAffectedObject(Part part)
        {
            this.parts.Add(part);
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get { return this.parts; }
        }
    }
}
