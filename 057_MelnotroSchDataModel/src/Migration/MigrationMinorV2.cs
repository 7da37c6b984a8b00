/*
 * Upgrades schematic sheet data to model minor version 2, repairing objects in place.
 * Process(SchDataSheet) first folds the sheet's display unit into Mils or Millimeters. It then
 * walks the sheet as a container, recursing into nested containers and dispatching each object by
 * type to a Fix overload. Out-of-range enum values are reset to a default, and blankets stored as
 * two corners are expanded to four vertices. MigrateTUnit is public so that other code can
 * normalise units the same way.
 */
using Melnotro.Sch.Interfaces.Objects;
using Rt_Schematic;
using RT_SchDataModel;
using rt_basic;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.Extensions;

namespace Melnotro.Sch.DataModel.Migration
{
	public class
		MigrationMinorV2 : IMigration
	{
        public int ExpectedModelMinorVersion => 2;

        #region Public methods

        /// <summary>
        /// Every unit collapses to one of two values. For example, DXPDots becomes Mils and Inches
        /// becomes Millimeters, and any value not listed falls to the default branch, which gives
        /// Millimeters.
        /// </summary>
        public static TUnit MigrateTUnit(TUnit unit)
        {
            switch (unit)
            {
                case TUnit.Mils:
                case TUnit.Millimeters:
                    return unit;

                case TUnit.DXPMils:
                case TUnit.Dots:
                case TUnit.DXPDots:
                    return TUnit.Mils;

                case TUnit.Inches:
                case TUnit.Microns:
                case TUnit.Centimeters:
                default:
                    return TUnit.Millimeters;
            }
        }

        /// <summary>
        /// Applies the polygon line-style repair first, then resets an out-of-range shape size to
        /// Small.
        /// </summary>
        public static void Fix(ISchDataPolyline polyline)
        {
            Fix((ISchDataPolygon)polyline);

            if (!polyline.GetLineShapeSize().IsInRange())
            {
                polyline.SetLineShapeSize(TSize.Small);
            }
        }
		
		/// <summary>
		/// The unit is migrated before the contents; the object fixes below do not depend on it.
		/// </summary>
		public void Process(SchDataSheet sheet)
		{
			sheet.SetDisplayUnit(MigrateTUnit(sheet.GetDisplayUnit()));
			Process((ISchDataContainer)sheet);
		}
		
		public void Process(ISchDataContainer container)
		{
			// The count is read once, so the loop assumes the fixes never add or remove container
			// entries. Null entries are skipped, and types matched by no case are left unchanged.
			for (int i = 0, count = container.Count(); i < count; i++)
			{
				var obj = container.GetAt(i);
				if (obj != null)
				{
					switch (obj)
					{
						case ISchDataParameter parameter:
							Fix(parameter);
							break;
						case ISchDataBlanket blanket:
							Fix(blanket);
							break;
						case ISchDataArc arc:
							Fix(arc);
							break;
						case ISchDataEllipse ellipse:
							Fix(ellipse);
							break;
						// The polyline case comes before the polygon case, so an object matching
						// both gets Fix(polyline), which already includes the polygon repair.
						case ISchDataPolyline polyline:
							Fix(polyline);
							break;
						case ISchDataPolygon polygon:
							Fix(polygon);
							break;
						// Only objects matched by none of the cases above are descended into as
						// nested containers.
						case ISchDataContainer nestedContainer:
							Process(nestedContainer);
							break;
					}
				}
			}
		}

		#endregion Public methods

		#region Object migration methods

		/// <summary>
		/// An out-of-range parameter type becomes String.
		/// </summary>
		private static void Fix(ISchDataParameter parameter)
		{
			if (!parameter.GetParamType().IsInRange())
			{
				parameter.SetParamType(TParameterType.String);
			}
		}

		/// <summary>
		/// Only blankets with exactly 2 or 4 vertices are changed. Blankets with more than 4, or
		/// with 0, 1 or 3 vertices, pass through untouched. Vertex positions here are 1 to 4, not
		/// 0-based.
		/// </summary>
		private static void Fix(ISchDataBlanket blanket)
		{
			var vertices = blanket.GetVertices();
			if (vertices.Count() > 4)
			{
				return;
			}

			// A four-vertex blanket is rebuilt only when its vertices are pairwise duplicated (1
			// equals 2 and 3 equals 4). For example, (0,0),(0,0),(10,5),(10,5) becomes
			// (0,0),(10,0),(10,5),(0,5).
			if (vertices.Count() == 4)
			{
				var unlinkedLoc = vertices.GetLocation(1);
				var linkedLoc = vertices.GetLocation(3);

				if (unlinkedLoc.Equals(vertices.GetLocation(2))
				    && linkedLoc.Equals(vertices.GetLocation(4)))
				{
					var newLoc = new TLocation()
					{
						X = linkedLoc.X,
						Y = unlinkedLoc.Y,
					};
					vertices.SetLocation(2, newLoc);

					newLoc = new TLocation()
					{
						X = unlinkedLoc.X,
						Y = linkedLoc.Y,
					};
					vertices.SetLocation(4, newLoc);
				}

				return;
			}

			// Two opposite corners get the missing corners inserted. For example, (0,0),(10,5)
			// gains (10,0) at position 2 and then (0,5) at position 4, giving
			// (0,0),(10,0),(10,5),(0,5).
			if (vertices.Count() == 2)
			{
				var loc1 = vertices.GetLocation(1);
				var loc2 = vertices.GetLocation(2);

				var loc3 = new TLocation()
				{
					X = loc2.X,
					Y = loc1.Y,
				};
				vertices.Insert(2, loc3);

				var loc4 = new TLocation()
				{
					X = loc1.X,
					Y = loc2.Y,
				};
				vertices.Insert(4, loc4);

				// The vertex count changed from 2 to 4, so an owning SchBlanket is told to resync
				// its location count; other owners are left alone.
				var owner = blanket.GetOwner();
                if (owner is SchBlanket schBlanket)
                    schBlanket.SynchronizeLocationCountFromInner();
            }
		}

		/// <summary>
		/// An out-of-range arc line width becomes Small.
		/// </summary>
		private static void Fix(ISchDataArc arc)
		{
			if (!arc.GetLineWidth().IsInRange())
			{
				arc.SetLineWidth(TSize.Small);
			}
		}

		/// <summary>
		/// An out-of-range ellipse line width becomes Small.
		/// </summary>
		private static void Fix(ISchDataEllipse ellipse)
		{
			if (!ellipse.GetLineWidth().IsInRange())
			{
				ellipse.SetLineWidth(TSize.Small);
			}
		}

		/// <summary>
		/// An out-of-range polygon line style becomes Solid; polylines also reach this through
		/// Fix(polyline).
		/// </summary>
		private static void Fix(ISchDataPolygon polygon)
		{
			if (!polygon.GetLineStyle().IsInRange())
			{
				polygon.SetLineStyle(TLineStyle.Solid);
			}
		}

		#endregion Object migration methods
	}
}
