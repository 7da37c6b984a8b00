/*
 * Holds one entry of an implementation map: a component pin name, a list of model pins and a
 * trivial flag. CopyFieldsTo copies the name and the flag and fills the target's own list.
 */
using Melnotro.Sch.DataModel.Objects.Types;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// One pin-to-model-pin entry of an implementation map: the component pin (the designator
	/// interface) and the model pins it maps to.
	/// </summary>
	public class SchDataMapDefiner : SchDataContainer
	{
		public SchDataMapDefiner(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public string GetDesignatorInterface() => designatorInterface;

		public void SetDesignatorInterface(string value) => designatorInterface = value ?? string.Empty;

		/// <summary>
		/// Returns the list field itself, so edits made through it apply to this entry.
		/// </summary>
		public ISchDataImplementationDesignatorList GetDesignatorImplementation() => designatorImplementation;

		public bool GetIsTrivial() => isTrivial;

		public void SetIsTrivial(bool value) => isTrivial = value;

		public override void CopyFieldsTo(ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			if (argDataObject is not SchDataMapDefiner target)
			{
				return;
			}
			target.designatorInterface = designatorInterface;
			target.isTrivial = isTrivial;
			target.designatorImplementation.Assign(designatorImplementation);
		}

		private string designatorInterface = string.Empty;

		private bool isTrivial;

		/// <summary>
		/// Readonly and owned by each entry, so copying goes through Assign rather than sharing the
		/// list.
		/// </summary>
		private readonly SchDataImplementationDesignatorList designatorImplementation = new SchDataImplementationDesignatorList();
	}
}
