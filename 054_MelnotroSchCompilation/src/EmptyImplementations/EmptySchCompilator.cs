/*
 * Reports the application as started, always returning true.
 */
using Melnotro.Sch.Interfaces.Core;

namespace Melnotro.Sch.Compilation.EmptyImplementations
{
	public class EmptySchCompilator : ISchCompilatorExt
	{
		public bool IsApplicationStarted()
		{
			return true;
		}
	}
}
