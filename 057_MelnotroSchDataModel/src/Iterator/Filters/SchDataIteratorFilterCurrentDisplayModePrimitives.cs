/*
 * Keeps graphical objects that belong to the current display mode of their component, whatever
 * their part. Pins and fields follow the component's own hidden settings. Objects that are not
 * graphical, or have no owner container, fail.
 */
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Iterator.Filters
{
	public class SchDataIteratorFilterCurrentDisplayModePrimitives : SchDataIteratorFilterPartPrimitivesBase
	{
		public override bool ObjectPassFilter(ISchDataObject dataObject)
		{
			if (dataObject is ISchDataGraphicalObject graphic &&
			    graphic.GetOwnerContainer() != null)
			{
				TObjectId containerObjectId = graphic.GetOwnerContainer().GetObjectID();

				switch (containerObjectId)
				{
					// Inside a component symbol, that component's settings are used. The part id
					// of -1 turns off part matching, so only display mode and visibility decide.
					case TObjectId.LIB_COMPONENT_SYMBOL:
						if (!(graphic.GetOwnerContainer() is ISchDataComponent component))
						{
							return false;
						}

						return IsObjectCurrentPartPrimitive(graphic,
							-1,
							component.GetDisplayMode(),
							component.GetShowHiddenPins(),
							component.GetShowHiddenFields());

					// Objects owned directly by a library document are judged against the
					// library's current component. If there is none, they fail.
					case TObjectId.SCH_LIBRARY_DOCUMENT:
						ISchDataComponent currentComponent = (graphic.GetOwnerContainer() as
							ISchDataLibrary)?.GetCurrentComponent();
						if (currentComponent == null)
						{
							return false;
						}

						return IsObjectCurrentPartPrimitive(graphic,
							-1,
							currentComponent.GetDisplayMode(),
							currentComponent.GetShowHiddenPins(),
							currentComponent.GetShowHiddenFields());

					// Objects in any other kind of container pass unchanged.
					default:
						return true;
				}
			}

			return false;
		}
	}
}
