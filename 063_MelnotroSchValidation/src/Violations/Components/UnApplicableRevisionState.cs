/*
 * Violation for a part whose revision state cannot be applied. It keeps a growing list of parts
 * and describes and locates the violation by the part with the lowest location.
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
    public class UnApplicableRevisionState : BaseViolation
    {
	    readonly List<Part> parts;
	    readonly string description;

        public UnApplicableRevisionState(TErrorKind errorKind, Part part, string description) : base(errorKind, TConnectionCode.crNone, TConnectionCode.crNone)
        {
	        this.parts = new List<Part>
	        {
		        part
	        };
	        this.description = description;
		}

	    public override string Description()
        {
	        // Unlike the out-of-date revision message, this text has no location, only the
	        // descriptor and the supplied description.
	        var part = parts.OrderBy(p => p.Location).First();
	        var componentDescriptor = ObjectsDescriptorsUtils.GetComponentDescriptor(part);
	        return componentDescriptor + ": " + description;
        }

        public override string DocumentPath()
	    {
	        // The part is chosen again on every call, so adding a lower-located part changes the
	        // reported file.
	        var part = parts.OrderBy(p => p.Location).First();

	        return part.GetSchematicFilePath();
        }

	    /// <summary>
	    /// Groups further parts under this violation; the list starts with one part, so it is never
	    /// empty.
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
