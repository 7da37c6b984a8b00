/*
 * Reports an illegal bus definition on one connection item, naming the item and giving its
 * location in the schematic's display units.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Violations.Buses
{
    public class IllegalBusDefinition<T> : BusViolationBase<T> where T : CoreObject, IConnectionItem
	{
		public IllegalBusDefinition(TErrorKind errorKind, T connectionItem) : base(errorKind, connectionItem)
		{
		}

		public override string Description()
		{
            // The location is converted to the display system of the item's own schematic. Unlike
            // the sibling bus messages, this one wraps the location in parentheses.
            var displaySystem = this.ConnectionItem.GetSchematicDisplaySystem();
            var locationInCorrectForm = GetLocationInCorrectForm(this.ConnectionItem.Location, displaySystem);
            return $"Illegal bus definition {this.ConnectionItem.GetName()} at ({locationInCorrectForm})";
        }
	}
}
