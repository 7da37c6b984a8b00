
namespace Melnotro.Comparison.Sch.Comparer
{
	/// <summary>
	/// Sheet file names are compared using only the properties inherited from the complex text
	/// comparer.
	/// </summary>
	internal class SchSheetFileNameComparer : SchComplexTextComparer<Rt_Schematic.ISch_SheetFileName>
	{
		#region #### .ctor ###########################################################################
		/// <summary>
		///   Creates a new instance of the <see cref="SchSheetFileNameComparer" /> class.
		/// </summary>
		/// <param name="schComparer">The schematic comparer the sheet file name comparer acts on.</param>
		public SchSheetFileNameComparer(SchComparer schComparer)
			: base(schComparer)
		{
			//nop
		}

		#endregion

		#region #### overrides ########################################################################

		/// <summary>
		/// No extra properties are added; the override only keeps the base registration.
		/// </summary>
		protected override void RegisterProperties()
		{
			base.RegisterProperties();
		}

		#endregion
	}
}
