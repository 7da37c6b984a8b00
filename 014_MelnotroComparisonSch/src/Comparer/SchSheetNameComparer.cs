
namespace Melnotro.Comparison.Sch.Comparer
{
	/// <summary>
	/// Sheet names are compared using only the properties inherited from the complex text comparer.
	/// </summary>
	internal class SchSheetNameComparer : SchComplexTextComparer<Rt_Schematic.ISch_SheetName>
	{
		#region #### .ctor ###########################################################################

		/// <summary>
		///   Creates a new instance of the <see cref="SchSheetNameComparer" /> class.
		/// </summary>
		/// <param name="schComparer">The schematic comparer the sheet name comparer acts on.</param>
		public SchSheetNameComparer(SchComparer schComparer)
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
