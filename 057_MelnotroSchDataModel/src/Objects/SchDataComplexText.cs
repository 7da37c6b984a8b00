/*
 * Adds hidden, automatic-position and anchor settings to a label, with getters, setters and field
 * copies that carry them.
 */
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A label that belongs to another object, such as a sheet symbol's name.
	/// </summary>
	public class SchDataComplexText : SchDataLabel, Melnotro.Sch.Interfaces.Objects.ISchDataComplexText
	{
		private bool isHidden;
		/// <summary>
		/// Automatic positioning is on for a new text; the two anchors start at their enums'
		/// default values.
		/// </summary>
		private bool autoposition = true;
		private TTextHorzAnchor textHorzAnchor;
		private TTextVertAnchor textVertAnchor;

		public SchDataComplexText(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public bool GetIsHidden() => isHidden;

		public void SetIsHidden(bool value) => isHidden = value;

		public bool GetAutoposition() => autoposition;

		public void SetAutoposition(bool value) => autoposition = value;

		public TTextHorzAnchor GetTextHorzAnchor() => textHorzAnchor;

		public void SetTextHorzAnchor(TTextHorzAnchor value) => textHorzAnchor = value;

		public TTextVertAnchor GetTextVertAnchor() => textVertAnchor;

		public void SetTextVertAnchor(TTextVertAnchor value) => textVertAnchor = value;

		public override void CopyFieldsTo(ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			// The base copy runs first, so a target of another type still gets the label fields,
			// just not these four.
			if (argDataObject is not SchDataComplexText target)
			{
				return;
			}
			target.isHidden = isHidden;
			target.autoposition = autoposition;
			target.textHorzAnchor = textHorzAnchor;
			target.textVertAnchor = textVertAnchor;
		}
	}
}
