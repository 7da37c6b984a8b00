using RT_PCB;

namespace Melnotro.HealthChecker.HealthChecks
{
	public partial class MicrosegmentsCheckBase
	{
		/// <summary>
		/// Which user regions the check looks at: all of them, unless a derived check narrows it,
		/// for example to the board category through IsBoardCategory.
		/// </summary>
		protected virtual bool IsRegionTypeForCheck(IAgileObject argPrimitive)
		{
			return true;
		}
	}
}
