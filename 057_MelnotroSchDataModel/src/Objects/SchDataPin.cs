using Melnotro.Sch.Interfaces.Objects;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A pin of a component.
	/// </summary>
	public class SchDataPin : SchDataParametrizedGroup, ISchDataPin
	{
		public SchDataPin(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public bool GetIsHidden() => isHidden;

		public int GetPinLength() => pinLength;

		public TRotationBy90 GetOrientation() => orientation;

		private bool isHidden;

		private int pinLength;

		private TRotationBy90 orientation;
	}
}
