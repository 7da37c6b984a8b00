/*
 * Reports a bus range syntax error on one connection item, giving its name and its location in the
 * schematic's display units.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Violations.Buses
{
    public class RangeSyntaxError<T> : BusViolationBase<T> where T : CoreObject, IConnectionItem
	{
		public RangeSyntaxError(TErrorKind errorKind, T connectionItem) : base(errorKind, connectionItem)
		{
		}

		public override string Description()
		{
			// The coordinates are expressed in the display system of the item's own schematic.
			var displaySystem = this.ConnectionItem.GetSchematicDisplaySystem();
			var locationInCorrectForm = GetLocationInCorrectForm(this.ConnectionItem.Location, displaySystem);
			return $"Bus range syntax error {this.ConnectionItem.GetName()} at {locationInCorrectForm}";
		}
	}
}
