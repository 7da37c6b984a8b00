using System.Collections.Generic;
using SCHInterfaces;
using TLocation = rt_basic.TLocation;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.HotSpot
{
	/// <summary>
	/// The points where an object connects or snaps: a polyline's vertices, a line's two ends,
	/// otherwise the object's location (for a pin, its connection end). Indexes run from 1 to the
	/// count.
	/// </summary>
	public class HotSpotArray : IHotSpotArray
	{
		private readonly List<TLocation> hotSpots = new List<TLocation>();

		public void AddObjectHotSpots(IGraphicalObject graphicalObject)
		{
			switch (graphicalObject)
			{
				case null:
					return;
				case IPolygon polygon:
					for (int i = 1; i <= polygon.GetState_VerticesCount(); i++)
					{
						AddSingleLocation(polygon.GetState_Vertex(i));
					}
					break;
				case ISchLine line:
					AddSingleLocation(line.GetState_Location());
					AddSingleLocation(line.GetState_Corner());
					break;
				default:
					AddSingleLocation(graphicalObject.GetState_Location());
					break;
			}
		}

		public void AddSingleLocation(TLocation location)
		{
			hotSpots.Add(location);
		}

		public void Reset()
		{
			hotSpots.Clear();
		}

		public int GetState_Count()
		{
			return hotSpots.Count;
		}

		public TLocation GetState_HotSpot(int index)
		{
			return hotSpots[index - 1];
		}
	}
}
