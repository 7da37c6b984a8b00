/*
 * Yields a vertex collection lazily as model points, reading indices 1 through Count in order and
 * converting each with ToPoint.
 */
using System.Collections.Generic;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;
using RT_SchDataModel;

namespace Melnotro.Har.Base.Extensions
{
	/// <summary>
	/// Reads a wire's vertices as model points.
	/// </summary>
	public static class SchDataVerticesExtensions
	{
		public static IEnumerable<Point> GetPoints(this ISchDataVertices vertices)
		{
			// Indices are one-based, and Count() is called again on every pass of the loop.
			for (int i = 1; i <= vertices.Count(); i++)
			{
				yield return vertices.GetLocation(i).ToPoint();
			}
		}
	}
}
