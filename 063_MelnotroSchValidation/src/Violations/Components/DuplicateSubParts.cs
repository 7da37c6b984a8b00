/*
 * Violation for a component whose sub-parts are duplicated. It describes the component through its
 * first part, lists every part's location, and reports all parts as affected.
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
	public class DuplicateSubParts : BaseViolation
	{
		private readonly List<Part> parts;

		public DuplicateSubParts(TErrorKind errorKind, List<Part> parts) : base(errorKind, TConnectionCode.crNone, TConnectionCode.crNone)
		{
			this.parts = parts;
		}

		public override string Description()
		{
			// The list must be non-empty. The first part supplies the descriptor, the display
			// system and the document path.
			var componentDescriptor = ObjectsDescriptorsUtils.GetComponentDescriptor(this.parts[0]);
			var displaySystem = this.parts[0].GetSchematicDisplaySystem();
			// Locations are sorted as formatted text, not by coordinate, and joined with "; "
			// rather than AndSeparator.
			var locations = string.Join("; ", this.parts.Select(p => GetLocationInCorrectForm(p.Location, displaySystem)).OrderBy(p => p));
			return $"{componentDescriptor} has duplicate sub-parts at {locations}";
		}

		public override string DocumentPath()
		{
			return this.parts[0].GetSchematicFilePath();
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
