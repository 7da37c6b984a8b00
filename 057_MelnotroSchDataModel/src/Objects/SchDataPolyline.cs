/*
 * Adds a start shape, an end shape and one shape size to its base class. CopyFieldsTo and
 * SetDefault run the base step first and then handle these three fields.
 */
using Melnotro.Sch.Interfaces.Objects;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// An open line through a list of vertices, with shapes at its ends.
	/// </summary>
	public class SchDataPolyline : SchDataPolygon, ISchDataPolyline
	{
		public SchDataPolyline(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public TSize GetLineShapeSize() => lineShapeSize;

		public void SetLineShapeSize(TSize argValue) => lineShapeSize = argValue;

		public TLineShape GetStartLineShape() => startLineShape;

		public void SetStartLineShape(TLineShape value) => startLineShape = value;

		public TLineShape GetEndLineShape() => endLineShape;

		public void SetEndLineShape(TLineShape value) => endLineShape = value;

		public override void CopyFieldsTo(RT_SchDataModel.ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			// Other target types receive only the base fields.
			if (argDataObject is SchDataPolyline polyline)
			{
				polyline.lineShapeSize = lineShapeSize;
				polyline.startLineShape = startLineShape;
				polyline.endLineShape = endLineShape;
			}
		}

		/// <summary>
		/// A new polyline has plain ends.
		/// </summary>
		public override void SetDefault(TUnitSystem argUnit)
		{
			base.SetDefault(argUnit);
			startLineShape = TLineShape.eNoLineShape;
			endLineShape = TLineShape.eNoLineShape;
			// The single size field covers both ends and is reset to eSmall even though neither
			// end has a shape.
			lineShapeSize = TSize.eSmall;
		}

		/// <summary>
		/// Before SetDefault runs, all three fields hold their enum zero values.
		/// </summary>
		private TSize lineShapeSize;

		private TLineShape startLineShape;

		private TLineShape endLineShape;
	}
}
