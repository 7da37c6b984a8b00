/*
 * Holds a polygon's vertex list with its line width, line style, fill and transparency flags.
 * MoveByXY shifts the base location and then every vertex by the same offset. CopyFieldsTo copies
 * the base fields first, then fills the target's own vertex list. SetDefault empties that list and
 * sets a small, solid line.
 */
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A closed shape through a list of vertices.
	/// </summary>
	public class SchDataPolygon : SchDataGraphicalObject, ISchDataPolygon
	{
		public SchDataPolygon(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		/// <summary>
		/// This returns the polygon's own list, so a caller's edits to it change this shape.
		/// </summary>
		public ISchDataVertices GetVertices() => vertices;

		public TSize GetLineWidth() => lineWidth;

		public void SetLineWidth(TSize value) => lineWidth = value;

		public TLineStyle GetLineStyle() => lineStyle;

		public void SetLineStyle(TLineStyle argValue) => lineStyle = argValue;

		public bool GetIsSolid() => isSolid;

		public void SetIsSolid(bool value) => isSolid = value;

		public bool GetTransparent() => transparent;

		public void SetTransparent(bool value) => transparent = value;

		/// <summary>
		/// Every vertex moves with the location, so the shape keeps its form.
		/// </summary>
		public override void MoveByXY(int x, int y)
		{
			base.MoveByXY(x, y);
			// Vertices are indexed from 1 to the count here, and each shifted location is written
			// back with SetLocation.
			for (int i = 1; i <= vertices.Count(); i++)
			{
				rt_basic.TLocation location = vertices.GetLocation(i);
				location.X += x;
				location.Y += y;
				vertices.SetLocation(i, location);
			}
		}

		public override void CopyFieldsTo(ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			if (argDataObject is not SchDataPolygon polygon)
			{
				return;
			}
			// The field is readonly, so the target keeps its own list and Assign fills it from
			// this one.
			polygon.vertices.Assign(vertices);
			polygon.lineWidth = lineWidth;
			polygon.lineStyle = lineStyle;
			polygon.isSolid = isSolid;
			polygon.transparent = transparent;
		}

		/// <summary>
		/// A new shape is drawn small and solid, with no vertices.
		/// </summary>
		public override void SetDefault(TUnitSystem argUnit)
		{
			base.SetDefault(argUnit);
			vertices.Clear();
			lineWidth = TSize.eSmall;
			lineStyle = TLineStyle.eLineStyleSolid;
		}

		/// <summary>
		/// The list is created with the object, and no method replaces it; SetDefault and
		/// CopyFieldsTo change only its contents.
		/// </summary>
		private readonly SchDataVertices vertices = new SchDataVertices();

		private TSize lineWidth;

		private TLineStyle lineStyle;

		private bool isSolid;

		private bool transparent;
	}
}
