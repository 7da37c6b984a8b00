
namespace Melnotro.Comparison.Sch.Comparer
{
	/// <summary>
	/// Compares round rectangles, adding both corner radii to the rectangle properties and
	/// matching.
	/// </summary>
	internal class SchRoundRectangleComparer : SchRectangleComparer<Rt_Schematic.ISch_RoundRectangle>
	{
		#region #### .ctor ###########################################################################

		/// <summary>
		///   Creates a new instance of the <see cref="SchRoundRectangleComparer" /> class.
		/// </summary>
		/// <param name="schComparer">The schematic comparer the round rectangle comparer acts on.</param>
		public SchRoundRectangleComparer(SchComparer schComparer)
			: base(schComparer)
		{
			//nop
		}

		#endregion

		#region #### overrides ########################################################################

		protected override void RegisterProperties()
		{
			base.RegisterProperties();

			// X and Y radii are registered separately so a change in either one is reported on its
			// own.
			this.RegisterProperty("CornerXRadius", obj => obj.GetState_CornerXRadius());
			this.RegisterProperty("CornerYRadius", obj => obj.GetState_CornerYRadius());
		}

		#endregion
	}
}
