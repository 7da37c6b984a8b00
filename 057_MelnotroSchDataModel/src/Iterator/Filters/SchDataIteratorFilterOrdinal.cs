/*
 * Compares one integer-valued attribute of an object's owner with an expected value. Boolean
 * attributes are compared as 1 or 0 via BoolToInt.
 */
using Melnotro.Sch.DataModel.Utils;
using Rt_Schematic;
using RT_SchDataModel;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.Iterator.Filters
{
	public class SchDataIteratorFilterOrdinal : SchDataIteratorFilterAbstract
	{
		public SchDataIteratorFilterOrdinal(TObjectAttribute attribute, int value)
		{
			this.attribute = attribute;
			this.value = value;
		}

		public override bool
			ObjectPassFilter(ISchDataObject dataObject)
		{
			// The pin alternate-hide attribute is computed here: it counts as 1 only when the pin
			// is hidden and its owner component does not show hidden pins.
			if (dataObject.GetObjectID() == TObjectId.eSchPin && attribute == TObjectAttribute.ePin_AltHide &&
			    dataObject.GetOwner() is ISchPin pin &&
			    pin.OwnerComponent() != null)
			{
				return BoolToInt(pin.GetState_IsHidden() && !pin.OwnerComponent().GetShowHiddenPins()) == value;
			}

			// If the owner is not an IBasicContainer or has no such attribute, the lookup fails,
			// and so does the object.
			return ExploreObjects.GetOrdinalAttribute(dataObject.GetOwner() as IBasicContainer,
				       attribute,
				       out int ordinal) &&
			       ordinal == value;
		}

		private readonly TObjectAttribute attribute;
		private readonly int value;
	}
}
