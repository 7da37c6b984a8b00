/*
 * Describes one model attached to a component: its name, type and description, flags for current,
 * integrated and database models, identifier strings, a datafile link list, and children that may
 * include a pin map. String setters turn null into an empty string. CopyFieldsTo copies the scalar
 * fields and fills the target's own link list from this one, so the two objects never share a list
 * instance.
 */
using Melnotro.Sch.DataModel.Objects.Types;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// One implementation (model) of a component, with its parameters.
	/// </summary>
	public class SchDataImplementation : SchDataContainer, Melnotro.Sch.Interfaces.Objects.ISchDataImplementation
	{
		public SchDataImplementation(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public string GetModelName() => modelName;

		public void SetModelName(string value) => modelName = value ?? string.Empty;

		public string GetModelType() => modelType;

		public void SetModelType(string value) => modelType = value ?? string.Empty;

		public string GetDescription() => description;

		public void SetDescription(string value) => description = value ?? string.Empty;

		public bool GetIsCurrent() => isCurrent;

		public void SetIsCurrent(bool value) => isCurrent = value;

		public bool GetIntegratedModel() => integratedModel;

		public void SetIntegratedModel(bool value) => integratedModel = value;

		public bool GetDatabaseModel() => databaseModel;

		public void SetDatabaseModel(bool value) => databaseModel = value;

		public string GetModelVaultGUID() => modelVaultGuid;

		public void SetModelVaultGUID(string value) => modelVaultGuid = value ?? string.Empty;

		public string GetModelItemGUID() => modelItemGuid;

		public void SetModelItemGUID(string value) => modelItemGuid = value ?? string.Empty;

		public string GetModelRevisionGUID() => modelRevisionGuid;

		public void SetModelRevisionGUID(string value) => modelRevisionGuid = value ?? string.Empty;

		/// <summary>
		/// Returns the field itself, not a copy, so changes made through it change this
		/// implementation.
		/// </summary>
		public ISchDataModelDatafileLinkList GetDatafileLinkList() => datafileLinks;

		public bool GetUseComponentLibrary() => useComponentLibrary;

		public void SetUseComponentLibrary(bool value) => useComponentLibrary = value;

		/// <summary>
		/// The pin map child, or null when the implementation has none.
		/// </summary>
		public ISchDataObject GetMap()
		{
			// A linear scan of the children that returns the first pin map found; with two maps,
			// the later one is never seen. Children of other kinds are skipped.
			for (int i = 0; i < Count(); i++)
			{
				if (GetAt(i) is SchDataImplementationMap map)
				{
					return map;
				}
			}
			return null;
		}

		public override void CopyFieldsTo(ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			// A target of another type keeps only the container fields.
			if (argDataObject is not SchDataImplementation target)
			{
				return;
			}
			target.modelName = modelName;
			target.modelType = modelType;
			target.description = description;
			target.isCurrent = isCurrent;
			target.integratedModel = integratedModel;
			target.databaseModel = databaseModel;
			target.modelVaultGuid = modelVaultGuid;
			target.modelItemGuid = modelItemGuid;
			target.modelRevisionGuid = modelRevisionGuid;
			target.useComponentLibrary = useComponentLibrary;
			// The list field is readonly, so the copy goes through Assign on the target's existing
			// list instead of replacing it.
			target.datafileLinks.Assign(datafileLinks);
		}

		private string modelName = string.Empty;

		private string modelType = string.Empty;

		private string description = string.Empty;

		private bool isCurrent;

		private bool integratedModel;

		private bool databaseModel;

		private string modelVaultGuid = string.Empty;

		private string modelItemGuid = string.Empty;

		private string modelRevisionGuid = string.Empty;

		private bool useComponentLibrary;

		/// <summary>
		/// Created with the object and never replaced; CopyFieldsTo and GetDatafileLinkList both
		/// work on this one instance.
		/// </summary>
		private readonly SchDataModelDatafileLinkList datafileLinks = new SchDataModelDatafileLinkList();
	}
}
