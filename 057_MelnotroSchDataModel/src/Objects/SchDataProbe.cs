/*
 * A parameter set whose defaults are those of its base, except that the name is then replaced by
 * the fixed default name.
 */
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	public class SchDataProbe : SchDataParameterSet, ISchDataProbe, ISchDataParameterSet, ISchDataParametrizedGroup, ISchDataGraphicalObject, ISchDataContainer, ISchDataObject
	{
		public SchDataProbe(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public override void SetDefault(TUnitSystem argUnit)
		{
			base.SetDefault(argUnit);
			SetName(DefaultName);
		}

		private const string DefaultName = "Probe";
	}
}
