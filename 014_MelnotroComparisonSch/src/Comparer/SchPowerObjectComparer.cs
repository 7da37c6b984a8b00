/*
 * Extends the label comparison for power objects. Registration adds the style and the net-name
 * visibility flag to the label properties, and matching keys objects by their handle.
 */
using System.Collections.Generic;

using Melnotro.Comparison.Contracts.Matching;


namespace Melnotro.Comparison.Sch.Comparer
{
	internal class SchPowerObjectComparer<TObj> : SchLabelComparer<TObj>
		where TObj : Rt_Schematic.ISch_PowerObject
	{
		#region #### .ctor ###########################################################################

		/// <summary>
		///   Creates a new instance of the <see cref="SchPowerObjectComparer{TObj}" /> class.
		/// </summary>
		/// <param name="schComparer">The schematic comparer the power object comparer acts on.</param>
		public SchPowerObjectComparer(SchComparer schComparer)
			: base(schComparer)
		{
			//nop
		}

		#endregion

		#region #### overrides ########################################################################

		protected override void RegisterProperties()
		{
			base.RegisterProperties();

			this.RegisterProperty("Style", obj => obj.GetState_Style());
			this.RegisterProperty("ShowNetName", obj => obj.GetState_ShowNetName());
		}

		/// <summary>
		/// The base GetMatchingMethods is not called, so the returned array holds just the handle
		/// key and none of the inherited keys.
		/// </summary>
		protected override IEnumerable<MatchingMethodsProvider<TObj>.MatchingMethod> GetMatchingMethods()
		{
			return new MatchingMethodsProvider<TObj>.MatchingMethod[]
			{
				obj => obj.GetState_Handle()
			};
		}

		#endregion
	}
}
