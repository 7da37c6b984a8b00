/*
 * Copies a range of polygon vertices into a location array after clearing the array's default
 * state.
 */
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Rt_Schematic;
using System;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils
{
	public static class LocationArrayUtils
	{
		public static void CopyPolyToVertexArray(ISch_Polygon polygon, LocationArray vertexArray, int startIndex, int locationsToCopy)
		{
			vertexArray.SetState_Default(false);
			// Indices run inclusively from startIndex to the smaller of the vertex count and
			// startIndex + locationsToCopy - 1; for example, startIndex 1 with 3 locations copies
			// vertices 1 to 3.
			for (int i = startIndex; i <= Math.Min(polygon.GetState_VerticesCount(), startIndex + locationsToCopy - 1); i++)
			{
				vertexArray.AddLocation(polygon.GetState_Vertex(i));
			}
		}
	}
}
