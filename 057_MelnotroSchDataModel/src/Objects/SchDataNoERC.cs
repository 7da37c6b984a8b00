/*
 * Stores the state of a no-ERC marker: orientation, symbol, active and suppress-all flags, and
 * three strings naming which errors and connection pairs to suppress. The strings are kept as
 * given and never parsed here, and their setters map null to an empty string. Copy and default
 * handling follow the base-first pattern of the other graphical objects.
 */
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A marker that keeps the electrical rule check quiet at its location.
	/// </summary>
	public class SchDataNoERC : SchDataGraphicalObject, Melnotro.Sch.Interfaces.Objects.ISchDataNoERC
	{
		public SchDataNoERC(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public TRotationBy90 GetOrientation() => orientation;

		public void SetOrientation(TRotationBy90 value) => orientation = value;

		public TNoERCSymbol GetSymbol() => symbol;

		public void SetSymbol(TNoERCSymbol value) => symbol = value;

		public bool GetIsActive() => isActive;

		public void SetIsActive(bool value) => isActive = value;

		public bool GetSuppressAll() => suppressAll;

		public void SetSuppressAll(bool value) => suppressAll = value;

		public string GetStrSuppressableErrors() => strSuppressableErrors;

		public void SetStrSuppressableErrors(string value) => strSuppressableErrors = value ?? string.Empty;

		public string GetStrErrorKindSetToSuppress() => strErrorKindSetToSuppress;

		public void SetStrErrorKindSetToSuppress(string value) => strErrorKindSetToSuppress = value ?? string.Empty;

		public string GetStrConnectionPairsToSuppress() => strConnectionPairsToSuppress;

		public void SetStrConnectionPairsToSuppress(string value) => strConnectionPairsToSuppress = value ?? string.Empty;

		public override void CopyFieldsTo(RT_SchDataModel.ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			// All seven fields go only to another no-ERC marker; other targets get the graphical
			// fields alone.
			if (argDataObject is SchDataNoERC target)
			{
				target.orientation = orientation;
				target.symbol = symbol;
				target.isActive = isActive;
				target.suppressAll = suppressAll;
				target.strSuppressableErrors = strSuppressableErrors;
				target.strErrorKindSetToSuppress = strErrorKindSetToSuppress;
				target.strConnectionPairsToSuppress = strConnectionPairsToSuppress;
			}
		}

		/// <summary>
		/// A new marker is an active cross that suppresses every error at its location.
		/// </summary>
		public override void SetDefault(TUnitSystem argUnit)
		{
			base.SetDefault(argUnit);
			orientation = TRotationBy90.eRotate0;
			symbol = TNoERCSymbol.eCross;
			isActive = true;
			suppressAll = true;
			// The three strings are reset to empty, so after SetDefault no earlier suppression
			// text remains, whatever was set before.
			strSuppressableErrors = string.Empty;
			strErrorKindSetToSuppress = string.Empty;
			strConnectionPairsToSuppress = string.Empty;
		}

		private TRotationBy90 orientation;

		private TNoERCSymbol symbol;

		private bool isActive;

		private bool suppressAll;

		/// <summary>
		/// The strings start with the same empty values SetDefault gives them; the enums and flags
		/// start at their language defaults until SetDefault runs.
		/// </summary>
		private string strSuppressableErrors = string.Empty;

		private string strErrorKindSetToSuppress = string.Empty;

		private string strConnectionPairsToSuppress = string.Empty;
	}
}
