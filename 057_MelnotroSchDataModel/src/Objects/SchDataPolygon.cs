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

		public ISchDataVertices GetVertices() => vertices;

		public TSize GetLineWidth() => lineWidth;

		public void SetLineWidth(TSize value) => lineWidth = value;

		public TLineStyle GetLineStyle() => lineStyle;

		public void SetLineStyle(TLineStyle argValue) => lineStyle = argValue;

		private readonly SchDataVertices vertices = new SchDataVertices();

		private TSize lineWidth;

		private TLineStyle lineStyle;
	}
}
