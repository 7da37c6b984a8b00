
namespace Melnotro.Comparison.Sch.Comparer
{
	/// <summary>
	/// Probes are compared using only the properties inherited from the parameter set comparer.
	/// </summary>
	internal class SchProbeComparer : SchParameterSetComparer<Rt_Schematic.ISch_Probe>
	{
		#region #### .ctor ###########################################################################

		/// <summary>
		///   Creates a new instance of the <see cref="SchProbeComparer" /> class.
		/// </summary>
		/// <param name="schComparer">The schematic comparer the probe comparer acts on.</param>
		public SchProbeComparer(SchComparer schComparer)
			: base(schComparer)
		{
			//nop
		}

		#endregion

		#region #### overrides ########################################################################

		/// <summary>
		/// No probe-specific properties are added; the override only keeps the base registration.
		/// </summary>
		protected override void RegisterProperties()
		{
			base.RegisterProperties();
		}

		#endregion
	}
}
