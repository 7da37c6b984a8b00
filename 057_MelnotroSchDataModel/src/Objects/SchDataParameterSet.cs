/*
 * Adds a name, a style and an orientation to the parametrized group it builds on. The copy
 * constructor and CopyFieldsTo let a set be duplicated; CopyFieldsTo copies the base fields first
 * and then these three.
 */
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A directive that holds a set of parameters.
	/// </summary>
	public class SchDataParameterSet : SchDataParametrizedGroup, Melnotro.Sch.Interfaces.Objects.ISchDataParameterSet
	{
		public SchDataParameterSet(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		/// <summary>
		/// A copy of the given object.
		/// </summary>
		public SchDataParameterSet(SchDataParameterSet source) : base(source)
		{
		}

		public string GetName() => name;

		/// <summary>
		/// Null becomes an empty string, so GetName never returns null.
		/// </summary>
		public void SetName(string value) => name = value ?? string.Empty;

		public TParameterSetStyle GetStyle() => style;

		public void SetStyle(TParameterSetStyle value) => style = value;

		public TRotationBy90 GetOrientation() => orientation;

		public void SetOrientation(TRotationBy90 value) => orientation = value;

		public override void CopyFieldsTo(ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			// Other target types get only the base fields. The class has no SetDefault of its own,
			// so style and orientation start at their enum zero values.
			if (argDataObject is not SchDataParameterSet target)
			{
				return;
			}
			target.name = name;
			target.style = style;
			target.orientation = orientation;
		}

		private string name = string.Empty;

		private TParameterSetStyle style;

		private TRotationBy90 orientation;
	}
}
