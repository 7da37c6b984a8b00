/*
 * Violation for a bus object placed on a wire, or a wire object placed on a bus. The connection
 * type chooses the wording. The one object is both the affected object and the source of the
 * document path.
 */
using System.Collections.Generic;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Interfaces.Design;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Violations.Buses
{
    public class MismatchedBusAndWire<T> : BaseViolation where T : CoreObject, IConnectionItem
	{
		private readonly T coreObject;
		/// <summary>
		/// The kind of the offending object itself. eBus means a bus sitting on a wire, and eNet
		/// means a wire sitting on a bus.
		/// </summary>
		private readonly ConnectionType connectionType;

		public MismatchedBusAndWire(TErrorKind errorKind, T coreObject, ConnectionType connectionType) : base(errorKind, TConnectionCode.crNone, TConnectionCode.crNone)
		{
			this.coreObject = coreObject;
			this.connectionType = connectionType;
		}

		public override string Description()
		{
			var displaySystem = this.coreObject.GetSchematicDisplaySystem();
			var locationInCorrectForm = GetLocationInCorrectForm(this.coreObject.Location, displaySystem);
			// The location is computed before the switch, so it is worked out even when neither
			// case matches.
			switch (this.connectionType)
			{
				case ConnectionType.eBus:
					return $"Bus {ObjectsDescriptorsUtils.GetObjectDescriptor(this.coreObject)} at {locationInCorrectForm} placed on a wire.";

				case ConnectionType.eNet:
					return $"Wire {ObjectsDescriptorsUtils.GetObjectDescriptor(this.coreObject)} at {locationInCorrectForm} placed on a bus.";

				// Any other connection type produces an empty description rather than an error.
				default:
					return string.Empty;
			}
		}

		public override string DocumentPath()
		{
			return this.coreObject.GetSchematicFilePath();
		}

		public override IEnumerable<ICoreObject> AffectedObjects
		{
			get
			{
				// Exactly one affected object is yielded.
				yield return this.coreObject;
			}
		}

	}
}
