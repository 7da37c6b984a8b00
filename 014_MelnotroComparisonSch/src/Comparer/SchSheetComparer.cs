using Melnotro.Comparison.Contracts.Matching;


namespace Melnotro.Comparison.Sch.Comparer
{
	/// <summary>
	/// Compares sheets, adding the release vault, item and revision identifiers to the document
	/// properties.
	/// </summary>
	internal class SchSheetComparer : SchDocumentComparer<Rt_Schematic.ISch_Sheet>
	{
		#region #### .ctor ###########################################################################
		
		/// <summary>
		///   Creates a new instance of the <see cref="SchSheetComparer" /> class.
		/// </summary>
		/// <param name="schComparer">The schematic comparer the sheet comparer acts on.</param>
		public SchSheetComparer(SchComparer schComparer)
			: base(schComparer)
		{
			//nop
		}

		#endregion

		#region #### overrides ########################################################################

		protected override void RegisterProperties()
		{
			base.RegisterProperties();

			// The registered names differ from the getter names, e.g. "VaultGUID" reads
			// GetState_ReleaseVaultGUID.
			this.RegisterProperty("VaultGUID", obj => obj.GetState_ReleaseVaultGUID());
			this.RegisterProperty("ItemGUID", obj => obj.GetState_ReleaseItemGUID());
			this.RegisterProperty("RevisionGUID", obj => obj.GetState_ItemRevisionGUID());
		}

		#endregion
	}
}
