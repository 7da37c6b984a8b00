/*
 * Canvas object that a document can hold directly in its placeable index, as opposed to a
 * sub-object. Accept hands it to a visitor for type-specific handling.
 */
using Melnotro.Har.Base.DesignUtils.Interfaces;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Har.Base.Design
{
	public abstract class PlaceableObject : CoreCanvasObject
	{
		protected PlaceableObject(Layer2Id id, ISchDataGraphicalObject dataObject) : base(id, dataObject)
		{
		}

		protected PlaceableObject(PlaceableObject placeableObject) : base(placeableObject)
		{
		}

		public abstract void Accept(IHarnessDocumentObjectsVisitor objectsVisitor);
	}
}
