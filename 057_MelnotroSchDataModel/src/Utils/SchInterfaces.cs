using Melnotro.Sch.DataModel.Preferences;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Utils
{
	/// <summary>
	/// Helpers that read the schematic interfaces of an object's surroundings.
	/// </summary>
	public static class SchInterfaces
	{
		/// <summary>
		/// The unit system of the object's owner document; without one, the preferred unit system.
		/// </summary>
		public static TUnitSystem GetOwnerDocumentUnitSystem(SCHInterfaces.IBasicContainer container)
		{
			return container?.GetOwnerDocumentExt()?.GetState_UnitSystem() ?? SchDataPreferences.Instance.GetDefaultUnitSystem();
		}
	}
}
