using Melnotro.Sch.Base;
using SCHInterfaces;
using TLocation = rt_basic.TLocation;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.HotSpot
{
	/// <summary>
	/// Grid snapping by hot spots.
	/// </summary>
	public static class HotSpotUtils
	{
		/// <summary>
		/// Moves the object by the offset that puts its first hot spot on the grid; an object
		/// already on the grid, or a grid size of 0 or less, is left alone.
		/// </summary>
		public static void AlignToGrid(IGraphicalObject graphicalObject, int gridSize)
		{
			if (graphicalObject == null || gridSize <= 0)
			{
				return;
			}
			IHotSpotArray hotSpots = HotSpotArrayFactory.Instance.CreateHotSpotArray();
			hotSpots.AddObjectHotSpots(graphicalObject);
			if (hotSpots.GetState_Count() == 0)
			{
				return;
			}
			TLocation hotSpot = hotSpots.GetState_HotSpot(1);
			int dx = GeomUtils.SnapToGrid(hotSpot.X, gridSize) - hotSpot.X;
			int dy = GeomUtils.SnapToGrid(hotSpot.Y, gridSize) - hotSpot.Y;
			if (dx != 0 || dy != 0)
			{
				graphicalObject.MoveByXY(dx, dy);
			}
		}
	}
}
