using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Compilation.DesignExtensions
{
	/// <summary>
	/// Used as a proxy if there is an inferred connection with an invisible power pin
	/// SCH customer requirement
	/// </summary>
	public class InferredPin : Pin
	{
		/// <summary>
		/// Proxy pin without a source schematic; lookups return empty id, path and name.
		/// </summary>
		public InferredPin(Layer2Id id) : base(id) { }

		public override Layer2Id GetSchematicId()
		{
			return Layer2Id.Empty;
		}

		public override string GetSchematicFilePath()
		{
			return string.Empty;
		}

		public override string GetSchematicName()
		{
			return string.Empty;
		}

		public override Rt_Schematic.TUnitSystem GetSchematicDisplaySystem()
		{
			// Fixed to metric since no owning schematic supplies a unit system.
			return Rt_Schematic.TUnitSystem.eMetric;
		}


		public override bool IsInferred()
		{
			return true;
		}
	}

}
