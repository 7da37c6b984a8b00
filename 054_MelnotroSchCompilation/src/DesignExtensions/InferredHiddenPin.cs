using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Compilation.DesignExtensions
{
	/// <summary>
	/// Used as a proxy if there is an inferred connection with a hidden power pin
	/// SCH customer requirement
	/// </summary>
	public class InferredHiddenPin : HiddenPin
	{
		/// <summary>
		/// Proxy pin with no schematic of its own, so every schematic lookup returns an empty
		/// value.
		/// </summary>
		public InferredHiddenPin(Layer2Id id, string hiddenNetName) : base(id, hiddenNetName)
		{
		}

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
			// Fixed to metric because there is no schematic to take a unit system from.
			return Rt_Schematic.TUnitSystem.eMetric;
		}

		/// <summary>
		/// Marks this pin as inferred.
		/// </summary>
		public override bool IsInferred()
		{
			return true;
		}
	}
}
