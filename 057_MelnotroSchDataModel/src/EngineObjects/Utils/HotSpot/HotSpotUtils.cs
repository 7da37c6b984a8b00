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

		/// <summary>
		/// The offset that puts a hot spot on the grid: the first one, or with useAllHotSpots the
		/// one that needs the smallest move. A maxOffset above 0 refuses larger moves (zero offset
		/// then); without snapBothAxes only X is snapped. No hot spots or a grid size of 0 or less
		/// give a zero offset.
		/// </summary>
		public static TLocation GetOffset_ForBestGrid(IHotSpotArray hotSpots, bool useAllHotSpots, int maxOffset, bool snapBothAxes, int gridSize)
		{
			var best = new TLocation();
			if (hotSpots == null || gridSize <= 0 || hotSpots.GetState_Count() == 0)
			{
				return best;
			}

			long bestDistance = long.MaxValue;
			int count = useAllHotSpots ? hotSpots.GetState_Count() : 1;
			for (int index = 1; index <= count; index++)
			{
				TLocation hotSpot = hotSpots.GetState_HotSpot(index);
				int dx = GeomUtils.SnapToGrid(hotSpot.X, gridSize) - hotSpot.X;
				int dy = snapBothAxes ? GeomUtils.SnapToGrid(hotSpot.Y, gridSize) - hotSpot.Y : 0;
				long distance = (long)dx * dx + (long)dy * dy;
				if (distance < bestDistance)
				{
					bestDistance = distance;
					best = new TLocation { X = dx, Y = dy };
				}
			}

			if (maxOffset > 0 && (System.Math.Abs(best.X) > maxOffset || System.Math.Abs(best.Y) > maxOffset))
			{
				return new TLocation();
			}

			return best;
		}

		/// <summary>
		/// Adds the point an object without electrical hot spots snaps by: its location.
		/// </summary>
		public static void AddNonElectricalObjectToHotSpotsArray(IGraphicalObject graphicalObject, IHotSpotArray hotSpots)
		{
			if (graphicalObject != null)
			{
				hotSpots.AddSingleLocation(graphicalObject.GetState_Location());
			}
		}
	}
}
