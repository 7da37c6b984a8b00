/*
 * Reports an illegal bus range value on one connection item, giving the item's name and its
 * location in the schematic's display units.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Violations.Buses
{
    public class IllegalBusRangeValue<T> : BusViolationBase<T> where T : CoreObject, IConnectionItem
    {
        public IllegalBusRangeValue(TErrorKind errorKind, T connectionItem) : base(errorKind, connectionItem)
        {
		}

        public override string Description()
        {
            // The display system is read from the item's own schematic, so the coordinates in the
            // message match what that sheet shows.
            var displaySystem = this.ConnectionItem.GetSchematicDisplaySystem();
			var locationInCorrectForm = GetLocationInCorrectForm(this.ConnectionItem.Location, displaySystem);
            return $"Illegal bus range value {this.ConnectionItem.GetName()} at {locationInCorrectForm}";
        }
    }
}
