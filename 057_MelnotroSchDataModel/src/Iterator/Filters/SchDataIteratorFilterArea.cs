/*
 * Passes an object when the bounding rectangle of its owner touches a fixed rectangle given at
 * construction.
 */
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Utils.BoundingRectangle;
using RT_SchDataModel;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.Iterator.Filters
{
	public class SchDataIteratorFilterArea : SchDataIteratorFilterAbstract
	{
		public SchDataIteratorFilterArea(int x1, int y1, int x2, int y2)
		{
			filteredRect.x1 = x1;
			filteredRect.y1 = y1;
			filteredRect.x2 = x2;
			filteredRect.y2 = y2;
		}

		public override bool ObjectPassFilter(ISchDataObject container)
		{
			// An object whose owner is not a graphical object can have no extent, so it fails.
			if (container.GetOwner() is not IGraphicalObject graphicalObject)
			{
				return false;
			}

			// The owner's extent comes from BrNonAccessibleChildren. Because RectTouchRect is
			// used, mere contact with the filter rectangle is enough to pass.
			Basic.TCoordRect objectRect = new BrNonAccessibleChildren(graphicalObject).Calculate();
			return GeometryUtils.RectTouchRect(objectRect, filteredRect);
		}

		private readonly Basic.TCoordRect filteredRect;
	}
}
