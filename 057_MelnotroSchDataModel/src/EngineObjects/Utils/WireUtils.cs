/*
 * Reorders each wire segment's crossover points so they run outward from the segment's first
 * vertex. OrderCrossOverArray stores the wire, the segment index and the segment's end points in
 * static fields. The two comparers read those fields, so they only work while that method runs,
 * and calls must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SCHInterfaces;
using Rt_Schematic;
using RT_SchDataModel;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils
{
	public static class WireUtils
	{
		private static IWire currentWire;
		private static int vertexIndex;

		private static rt_basic.TLocation v1;
		private static rt_basic.TLocation v2;

		/// <summary>
		/// Vertices and crossovers are indexed from 1, and segment i runs from vertex i to vertex
		/// i+1. Only vertical or horizontal segments are sorted; others keep their stored order.
		/// Example: a vertical segment from (0,0) to (0,100) with crossovers at y 80 then 20 is
		/// rewritten as 20, 80.
		/// </summary>
		public static void OrderCrossOverArray(IWire wire)
		{
			currentWire = wire;
			ICrossOversArray crossOverArray = wire.GetState_CrossOversArray();
			try
			{
				int vertexCount = wire.GetState_VerticesCount();
				for (vertexIndex = 1; vertexIndex < vertexCount; ++vertexIndex)
				{
					v1 = wire.GetState_Vertex(vertexIndex);
					v2 = wire.GetState_Vertex(vertexIndex + 1);
					int count = crossOverArray.GetState_SegmentCrossOverCount(vertexIndex);
					// Sorts crossover indices rather than points, so the comparers read the array
					// while it is still unchanged. List.Sort is not stable, so crossovers at equal
					// distances may come out in any order.
					List<int> crossOverRange = new List<int>(Enumerable.Range(1, count));
					if (v1.X == v2.X)
					{
						crossOverRange.Sort(SortVertically);
					}
					else if (v1.Y == v2.Y)
					{
						crossOverRange.Sort(SortHorizontally);
					}
					LocationArray sortedValues = new LocationArray();
					foreach (int i in crossOverRange)
					{
						sortedValues.AddLocation(crossOverArray.GetState_SegmentCrossOverAt(vertexIndex, i));
					}
					// Points are copied out before the count is reset, then appended back one by
					// one, with the count growing each time.
					crossOverArray.SetState_SegmentCrossOverCount(vertexIndex, 0);
					int locationCount = sortedValues.GetLocationCount();
					for (int i = 1; i <= locationCount; ++i)
					{
						crossOverArray.SetState_SegmentCrossOverCount(vertexIndex, crossOverArray.GetState_SegmentCrossOverCount(vertexIndex) + 1);
						crossOverArray.SetState_SegmentCrossOverAt(vertexIndex, crossOverArray.GetState_SegmentCrossOverCount(vertexIndex), sortedValues.GetLocation(i));
					}
				}
			}
			finally
			{
				currentWire = null;
			}
		}

		/// <summary>
		/// Compares two crossover indices by vertical distance from the segment's first vertex,
		/// putting the nearer one first.
		/// </summary>
		private static int SortVertically(int x, int y)
		{
			rt_basic.TLocation firstCrossOver = currentWire.GetState_CrossOversArray().GetState_SegmentCrossOverAt(vertexIndex, x);
			rt_basic.TLocation secondCrossOver = currentWire.GetState_CrossOversArray().GetState_SegmentCrossOverAt(vertexIndex, y);
			if (Math.Abs(firstCrossOver.Y - WireUtils.v1.Y) < Math.Abs(secondCrossOver.Y - WireUtils.v1.Y))
			{
				return -1;
			}
			if (Math.Abs(firstCrossOver.Y - WireUtils.v1.Y) > Math.Abs(secondCrossOver.Y - WireUtils.v1.Y))
			{
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Same as SortVertically, but measures horizontal distance for segments of constant Y.
		/// </summary>
		private static int SortHorizontally(int x, int y)
		{
			rt_basic.TLocation firstCrossOver = currentWire.GetState_CrossOversArray().GetState_SegmentCrossOverAt(vertexIndex, x);
			rt_basic.TLocation secondCrossOver = currentWire.GetState_CrossOversArray().GetState_SegmentCrossOverAt(vertexIndex, y);
			if (Math.Abs(firstCrossOver.X - WireUtils.v1.X) < Math.Abs(secondCrossOver.X - WireUtils.v1.X))
			{
				return -1;
			}
			if (Math.Abs(firstCrossOver.X - WireUtils.v1.X) > Math.Abs(secondCrossOver.X - WireUtils.v1.X))
			{
				return 1;
			}
			return 0;
		}
	}
}
