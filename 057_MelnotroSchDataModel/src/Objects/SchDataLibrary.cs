using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// The data object of a schematic library: its components, one of which is the current one
	/// open in the editor.
	/// </summary>
	public class SchDataLibrary : SchDataDocument, ISchDataLibrary
	{
		private readonly ISchDataObjectList componentList = new SchDataObjectList();
		private ISchDataComponent currentComponent;

		public SchDataLibrary(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public ISchDataObjectList GetComponentList() => componentList;

		public ISchDataComponent GetCurrentComponent() => currentComponent;

		public void SetCurrentComponent(ISchDataComponent component) => currentComponent = component;
	}
}
