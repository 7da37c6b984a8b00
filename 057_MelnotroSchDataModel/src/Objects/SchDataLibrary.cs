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

		/// <summary>
		/// The component joins the library's list and points at the library as its container.
		/// </summary>
		public void AddComponent(ISchDataComponent component)
		{
			componentList.Add(component);
			component.SetOwnerContainer(this);
			component.SetInContainer(true);
		}

		/// <summary>
		/// Lists each component, then everything it holds, for writing: every object goes to the
		/// base list with the slot of its owner, a component with -1.
		/// </summary>
		public void AddToListForSave(ISchDataObjectList baseList, ISchDataObjectList additionalList)
		{
			for (int i = 0; i < componentList.Count(); i++)
			{
				ISchDataObject component = componentList.Get(i);
				component.SetOwnerIndexForSave(-1);
				baseList.Add(component);
				if (component is SchDataContainer container)
				{
					ImportExport.SchDataImporterExporterUtils.AddChildren(container, baseList.Count() - 1, baseList);
				}
			}
		}

		public string GetDescription() => description;

		public void SetDescription(string value) => description = value ?? string.Empty;

		public bool GetAlwaysShowCD() => alwaysShowCD;

		public void SetAlwaysShowCD(bool value) => alwaysShowCD = value;

		public string GetFolderGUID() => folderGUID;

		public void SetFolderGUID(string value) => folderGUID = value ?? string.Empty;

		public string GetLifeCycleDefinitionGUID() => lifeCycleDefinitionGUID;

		public void SetLifeCycleDefinitionGUID(string value) => lifeCycleDefinitionGUID = value ?? string.Empty;

		public string GetRevisionNamingSchemeGUID() => revisionNamingSchemeGUID;

		public void SetRevisionNamingSchemeGUID(string value) => revisionNamingSchemeGUID = value ?? string.Empty;

		private string description = string.Empty;
		private bool alwaysShowCD;
		private string folderGUID = string.Empty;
		private string lifeCycleDefinitionGUID = string.Empty;
		private string revisionNamingSchemeGUID = string.Empty;
	}
}
