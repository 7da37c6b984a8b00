
namespace Melnotro.Comparison.Sch.Comparer
{
	/// <summary>
	/// Base for rectangular groups, adding their X and Y sizes to the parametrized group
	/// properties.
	/// </summary>
	internal abstract class SchRectangularGroupComparer<TObj> : SchParametrizedGroupComparer<TObj>
		where TObj : Rt_Schematic.ISch_RectangularGroup
	{
		#region #### .ctor ###########################################################################

		/// <summary>
		///   Creates a new instance of the <see cref="SchRectangularGroupComparer{TObj}" /> class.
		/// </summary>
		/// <param name="schComparer">The schematic comparer the rectangular group comparer acts on.</param>
		public SchRectangularGroupComparer(SchComparer schComparer)
			: base(schComparer)
		{
			//nop
		}

		#endregion

		#region #### overrides ########################################################################

		protected override void RegisterProperties()
		{
			base.RegisterProperties();

			// Sizes are compared as stored, without deriving them from positions.
			this.RegisterProperty("XSize", obj => obj.GetState_XSize());
			this.RegisterProperty("YSize", obj => obj.GetState_YSize());
		}

		#endregion
	}
}
