using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A directive that holds a set of parameters.
	/// </summary>
	public class SchDataParameterSet : SchDataParametrizedGroup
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

		public void SetName(string value) => name = value ?? string.Empty;

		private string name = string.Empty;
	}
}
