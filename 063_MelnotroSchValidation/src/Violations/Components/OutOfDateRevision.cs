/*
 * Violation for a part whose revision is out of date. It starts with one part and can gather more
 * through AddAffectedObject. Messages and the document path always come from the part with the
 * lowest location.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Interfaces.Design;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Violations.Components
{
    public class OutOfDateRevision : BaseViolation
    {
        readonly List<Part> parts;
        readonly string description;

        public OutOfDateRevision(TErrorKind errorKind, Part part, string description) : base(errorKind, TConnectionCode.crNone, TConnectionCode.crNone)
        {
            // The list starts with one part, so the First calls below cannot fail.
            this.parts = new List<Part>
            {
                part
            };
            this.description = description;
        }

        public override string Description()
        {
            // Parts added later may change which part is described, because the part with the
            // lowest location is chosen on every call.
            var part = parts.OrderBy(p => p.Location).First();
            var componentDescriptor = ObjectsDescriptorsUtils.GetComponentDescriptor(part);
            var location = GetLocationInCorrectForm(part.Location, part.GetSchematicDisplaySystem());
            // The message reads as descriptor, " at ", location, ": " and then the text supplied
            // to the constructor.
            return componentDescriptor + " at " + location + ": " + description;
        }

        public override string DocumentPath()
	    {
	        var part = parts.OrderBy(p => p.Location).First();
		    
            return part.GetSchematicFilePath();
        }

        /// <summary>
        /// Adds another part to the same violation without changing the description text.
        /// </summary>
        public void AddAffectedObject(Part part)
        {
            this.parts.Add(part);
        }
        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get
            {
                return this.parts;
            }
        }
    }
}
