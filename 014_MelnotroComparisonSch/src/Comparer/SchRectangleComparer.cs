/*
 * Compares rectangles by line width, fill, transparency and a size worked out from two stored
 * points. Matching adds string keys for all four corners on top of the inherited keys. Two helpers
 * build the two corners that are not stored.
 */
using System;
using System.Collections.Generic;

using Melnotro.Comparison.Contracts.Matching;
using Melnotro.Comparison.Sch.Converters;


namespace Melnotro.Comparison.Sch.Comparer
{
	internal class SchRectangleComparer<TObj> : SchGraphicalObjectComparer<TObj>
		where TObj : Rt_Schematic.ISch_Rectangle
	{
		#region #### .ctor ###########################################################################

		/// <summary>
		///   Creates a new instance of the <see cref="SchRectangleComparer{TObj}" /> class.
		/// </summary>
		/// <param name="schComparer">The schematic comparer the rectangle comparer acts on.</param>
		public SchRectangleComparer(SchComparer schComparer)
			: base(schComparer)
		{
			//nop
		}

		#endregion

		#region #### overrides ########################################################################

		protected override void RegisterProperties()
		{
			base.RegisterProperties();

			this.RegisterProperty("LineWidth", obj => obj.GetState_LineWidth());
			this.RegisterProperty("IsSolid", obj => obj.GetState_IsSolid());
			this.RegisterProperty("Transparent", obj => obj.GetState_Transparent());
			// Abs keeps the size independent of which point is which: Location (10,40) and Corner
			// (60,20) give Width 50 and Height 20.
			this.RegisterProperty("Width", obj => Math.Abs(obj.GetState_Corner().X - obj.GetState_Location().X));
			this.RegisterProperty("Height", obj => Math.Abs(obj.GetState_Corner().Y - obj.GetState_Location().Y));
		}

		#region Helpers

		/// <summary>
		/// Combines the location's X with the corner's Y. With the example above, this gives
		/// (10,20).
		/// </summary>
		private rt_basic.TLocation GetLeftTopCorner(Rt_Schematic.ISch_Rectangle rectangle)
		{
			rt_basic.TLocation location = rectangle.GetState_Location();
			rt_basic.TLocation corner = rectangle.GetState_Corner();

			return new rt_basic.TLocation
			{
				X = location.X,
				Y = corner.Y
			};
		}

		/// <summary>
		/// Combines the corner's X with the location's Y. With the same example, this gives
		/// (60,40).
		/// </summary>
		private rt_basic.TLocation GetRightBottomCorner(Rt_Schematic.ISch_Rectangle rectangle)
		{
			rt_basic.TLocation location = rectangle.GetState_Location();
			rt_basic.TLocation corner = rectangle.GetState_Corner();

			return new rt_basic.TLocation
			{
				X = corner.X,
				Y = location.Y
			};
		}

		protected override IEnumerable<MatchingMethodsProvider<TObj>.MatchingMethod> GetMatchingMethods()
		{
			// Appends four keys to the base methods. They are the two stored points and the two
			// derived corners, each turned into a string by SchLocationConverter.
			return base.ConcatMatchingMethods(base.GetMatchingMethods(), new MatchingMethodsProvider<TObj>.MatchingMethod[]
			{
				obj => SchLocationConverter.ToString(obj.GetState_Location()),
				obj => SchLocationConverter.ToString(obj.GetState_Corner()),
				obj => SchLocationConverter.ToString(this.GetLeftTopCorner(obj)),
				obj => SchLocationConverter.ToString(this.GetRightBottomCorner(obj))
			});
		}

		#endregion

		#endregion
	}
}
