using Melnotro.Sch.Interfaces.Objects;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// The designator parameter of a component.
	/// </summary>
	public class SchDataDesignator : SchDataParameter, ISchDataDesignator
	{
		public SchDataDesignator(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		/// <summary>
		/// Stored as an object that names its component as owner; read back, it is the component's
		/// designator again, not one of its children.
		/// </summary>
		public override void UpdateOwner(RT_SchDataModel.ISchDataObjectList argList)
		{
			if (GetOwnerContainer() == null && GetOwnerFromList(argList) is SchDataComponent component)
			{
				component.SetSchDesignator(this);
				component.SetOwnerContainerForFieldObjects();
				return;
			}
			base.UpdateOwner(argList);
		}
	}
}
