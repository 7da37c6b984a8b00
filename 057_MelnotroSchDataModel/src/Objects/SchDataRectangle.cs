/*
 * Stores a rectangle as a graphical object plus a corner point, line width, and solid and
 * transparent flags. Moving the object shifts the corner along with the base, CopyFieldsTo copies
 * the four rectangle fields to any ISchDataRectangle target, and SetDefault takes the corner from
 * per-unit tables and the colors from preferences.
 */
using Melnotro.Sch.DataModel.FontManager;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using rt_basic;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	public class SchDataRectangle : SchDataGraphicalObject, ISchDataRectangle, ISchDataGraphicalObject, ISchDataContainer, ISchDataObject
	{
		public SchDataRectangle(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public TLocation GetCorner()
		{
			return corner;
		}

		public bool GetIsSolid()
		{
			return isSolid;
		}

		public TSize GetLineWidth()
		{
			return lineWidth;
		}

		public bool GetTransparent()
		{
			return transparent;
		}

		public void SetCorner(TLocation value)
		{
			corner = value;
		}

		public void SetIsSolid(bool value)
		{
			isSolid = value;
		}

		public void SetLineWidth(TSize value)
		{
			lineWidth = value;
		}

		public void SetTransparent(bool value)
		{
			transparent = value;
		}

		/// <summary>
		/// After the base move, the corner gets the same x and y offset; TLocation is a struct, so
		/// the field is changed in place. For example, a corner at (10, 20) moved by (5, -5) ends
		/// at (15, 15).
		/// </summary>
		public override void MoveByXY(int x, int y)
		{
			base.MoveByXY(x, y);
			corner.X += x;
			corner.Y += y;
		}

		public override void CopyFieldsTo(ISchDataObject dataObject)
		{
			base.CopyFieldsTo(dataObject);
			if (dataObject is not ISchDataRectangle schDataRectangle)
			{
				return;
			}

			schDataRectangle.SetCorner(corner);
			schDataRectangle.SetLineWidth(lineWidth);
			schDataRectangle.SetIsSolid(isSolid);
			schDataRectangle.SetTransparent(transparent);
		}

		public override void SetDefault(TUnitSystem unit)
		{
			base.SetDefault(unit);
			lineWidth = TSize.eSmallest;
			isSolid = true;
			transparent = false;
			// The local struct is filled field by field from the unit's tables before it is passed
			// to SetCorner.
			TLocation defaultCorner;
			defaultCorner.X = Consts.cDefaultRectangleCornerX[unit];
			defaultCorner.Y = Consts.cDefaultRectangleCornerY[unit];
			SetCorner(defaultCorner);
			SetColor(SchDataColorPreferences.Instance.GetRectBorder());
			SetAreaColor(SchDataColorPreferences.Instance.GetRectFill());
		}

		private TLocation corner;

		private bool isSolid;

		private TSize lineWidth;

		private bool transparent;
	}
}
