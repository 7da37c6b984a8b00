/*
 * Shared matching rule that decides whether a graphical object belongs to a given part and display
 * mode under given visibility settings.
 */
using Melnotro.Sch.Interfaces.Objects;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Iterator.Filters
{
	public abstract class SchDataIteratorFilterPartPrimitivesBase : SchDataIteratorFilterAbstract
	{
		protected const int CIgnorePartId = -1;

		/// <summary>
		/// Parameters are tested only on visibility, not on part or mode. Pins must be visible
		/// under showHiddenPins, be in displayMode, and match partId, have owner part id 0, or be
		/// tested with partId -1. Any other object must be in displayMode and in partId, unless
		/// partId is -1. For example, a pin of part 0 passes a filter for part 2 in the same
		/// display mode.
		/// </summary>
		protected static bool IsObjectCurrentPartPrimitive(ISchDataGraphicalObject dataObject,
			int partId,
			byte displayMode,
			bool showHiddenPins,
			bool showHiddenFields)
		{
			TObjectId objectId = dataObject.GetObjectID();

			switch (objectId)
			{
				case TObjectId.SCH_PARAMETER:
				case TObjectId.SCH_IMPLEMENTATION_PARAMETER:
					if (!(dataObject is ISchDataParameter parameter))
					{
						return false;
					}

					return showHiddenFields || !parameter.GetIsHidden();

				case TObjectId.eSchPin:
					if (!(dataObject is ISchDataPin pin))
					{
						return false;
					}

					if (!(showHiddenPins || !pin.GetIsHidden()))
					{
						return false;
					}

					if (pin.GetOwnerPartDisplayMode() != displayMode)
					{
						return false;
					}

					return pin.GetOwnerPartId() == partId || pin.GetOwnerPartId() == 0 || partId == CIgnorePartId;

				default:
					return (dataObject.GetOwnerPartDisplayMode() == displayMode) &&
					       ((dataObject.GetOwnerPartId() == partId) ||
					        partId == CIgnorePartId);
			}
		}
	}
}
