/*
 * Rethrows every exception it receives, so callers such as CompileIfNeeded see it propagate.
 */
using Melnotro.Sch.Interfaces.Core;
using System;

namespace Melnotro.Sch.Compilation.EmptyImplementations
{
	public class EmptyUnhandledExceptionConsumer : IUnhandledExceptionConsumer
	{
		public void Process(Exception ex)
		{
			throw ex;
		}
	}
}
