/*
 * Keeps graphical objects that belong to the current part and display mode of their owning
 * component. For objects owned by a library document, the library's current component is used
 * instead. An optional override can force the pin visibility choice; otherwise the component's
 * setting is used. Objects that are not graphical, lack an owner container, or sit in a library
 * with no current component fail, while objects in any other container type pass.
 */
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

#pragma warning disable 0108

namespace Melnotro.Sch.DataModel.Iterator.Filters
{
	public class
		SchDataIteratorFilterCurrentPartPrimitives : SchDataIteratorFilterPartPrimitivesBase
	{
		public SchDataIteratorFilterCurrentPartPrimitives()
		{
		}

		/// <summary>
		/// Passing true here makes hidden pins pass even when the component hides them. Passing
		/// false hides them even when the component shows them.
		/// </summary>
		public SchDataIteratorFilterCurrentPartPrimitives(bool inOverrideShowHiddenPins)
		{
			overrideShowHiddenPins = inOverrideShowHiddenPins;
		}

		public override bool ObjectPassFilter(ISchDataObject dataObject)
		{
			if (dataObject is not ISchDataGraphicalObject graphic)
			{
				return false;
			}

			if (graphic.GetOwnerContainer() == null)
			{
				return false;
			}

			TObjectId containerObjectId = graphic
				.GetOwnerContainer()
				.GetObjectID();
			switch (containerObjectId)
			{
				case TObjectId.LIB_COMPONENT_SYMBOL:
					ISchDataComponent component = graphic.GetOwnerContainer() as ISchDataComponent;
					if (component == null)
					{
						return false;
					}
					// Unlike the display mode filters, the component's current part id is passed,
					// so primitives of other parts fail, apart from pins whose owner part id is 0.
					return IsObjectCurrentPartPrimitive(graphic,
						component.GetCurrentPartID(),
						component.GetDisplayMode(),
						overrideShowHiddenPins ?? component.GetShowHiddenPins(),
						component.GetShowHiddenFields());

				case TObjectId.SCH_LIBRARY_DOCUMENT:
					ISchDataComponent currentComponent = (graphic.GetOwnerContainer() as ISchDataLibrary)?.GetCurrentComponent();
					if (currentComponent == null)
					{
						return false;
					}

					return IsObjectCurrentPartPrimitive(
						graphic,
						currentComponent.GetCurrentPartID(),
						currentComponent.GetDisplayMode(),
						overrideShowHiddenPins ?? currentComponent.GetShowHiddenPins(),
						currentComponent.GetShowHiddenFields());

				default:
					// Containers other than a component symbol or a library document are not
					// filtered.
					return true;
			}
		}

		/// <summary>
		/// Null means no override: the component's own hidden-pin setting applies.
		/// </summary>
		private readonly bool? overrideShowHiddenPins;
	}
}
