using Melnotro.Sch.Interfaces.Objects;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A named value shown as text: a component's or a sheet's parameter.
	/// </summary>
	public class SchDataParameter : SchDataComplexText, ISchDataParameter
	{
		public SchDataParameter(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public bool GetIsHidden() => isHidden;

		public TParameterType GetParamType() => paramType;

		public void SetParamType(TParameterType argValue) => paramType = argValue;

		private bool isHidden;

		private TParameterType paramType;
	}
}
