/*
 * Same as the current display mode filter, except that hidden parameters are always kept. Only the
 * pin visibility and display mode come from the component. Objects that are not graphical, or have
 * no owner container, fail.
 */
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Iterator.Filters
{
	public class SchDataIteratorFilterCurrentDisplayModePrimitivesHiddenParameters : SchDataIteratorFilterPartPrimitivesBase
	{
		public override bool ObjectPassFilter(ISchDataObject dataObject)
		{
			if (dataObject is ISchDataGraphicalObject graphic &&
			    graphic.GetOwnerContainer() != null)
			{
				TObjectId containerObjectId = graphic.GetOwnerContainer().GetObjectID();

				switch (containerObjectId)
				{
					case TObjectId.LIB_COMPONENT_SYMBOL:
						if (!(graphic.GetOwnerContainer() is ISchDataComponent component))
						{
							return false;
						}

						// The part id of -1 disables part matching, and showHiddenFields is forced
						// on regardless of the component setting.
						return IsObjectCurrentPartPrimitive(graphic,
							-1,
							component.GetDisplayMode(),
							component.GetShowHiddenPins(),
							showHiddenFields: true);

					case TObjectId.SCH_LIBRARY_DOCUMENT:
						ISchDataComponent currentComponent = (graphic.GetOwnerContainer() as
							ISchDataLibrary)?.GetCurrentComponent();
						if (currentComponent == null)
						{
							return false;
						}

						// Inside a library document, the library's current component supplies
						// display mode and pin visibility; with no current component, the object
						// fails.
						return IsObjectCurrentPartPrimitive(graphic,
							-1,
							currentComponent.GetDisplayMode(),
							currentComponent.GetShowHiddenPins(),
							showHiddenFields: true);

					// Objects in any other kind of container pass.
					default:
						return true;
				}
			}

			return false;
		}
	}
}
