
namespace Melnotro.Comparison.Sch.Comparer
{
	/// <summary>
	/// Compares sheet entries, adding name, position along the sheet edge, harness, IO type and
	/// arrow kind to the graphical object properties.
	/// </summary>
	internal class SchSheetEntryComparer : SchGraphicalObjectComparer<Rt_Schematic.ISch_SheetEntry>
	{
		#region #### .ctor ###########################################################################

		/// <summary>
		///   Creates a new instance of the <see cref="SchSheetEntryComparer" /> class.
		/// </summary>
		/// <param name="schComparer">The schematic comparer the sheet entry comparer acts on.</param>
		public SchSheetEntryComparer(SchComparer schComparer)
			: base(schComparer)
		{
			//nop
		}

		#endregion

		#region #### overrides ########################################################################

		protected override void RegisterProperties()
		{
			base.RegisterProperties();

			this.RegisterProperty("Name", obj => obj.GetState_Name());
			// Position along the edge is compared as a distance, not as a location.
			this.RegisterProperty("DistanceFromTop", obj => obj.GetState_DistanceFromTop());
			this.RegisterProperty("HarnessType", obj => obj.GetState_HarnessType());
			this.RegisterProperty("IOType", obj => obj.GetState_IOType());
			this.RegisterProperty("ArrowKind", obj => obj.GetState_ArrowKind());
		}

		#endregion
	}
}
