/*
 * Builds per-check contexts from a required board. Checks that implement IDynamicContextGetter get
 * a context made from the board, and all others get null, which the manager pairs with the check
 * as is.
 */
using System;
using Melnotro.HealthChecker.HealthChecks.Common;

namespace Melnotro.HealthChecker
{
	public class HealthCheckDynamicContextGetter : IHealthCheckDynamicContextGetter
	{
		private readonly PCBInterfaces.IPCB_Board2 board;

		public HealthCheckDynamicContextGetter(PCBInterfaces.IPCB_Board2 argBoard)
		{
			board = argBoard;
			if (board == null)
			{
				throw new ArgumentNullException("board");
			}
		}

		public IHealthCheckCommonContext Get(IHealthCheck argHealthCheck)
		{
			if (!(argHealthCheck is IDynamicContextGetter))
			{
				return null;
			}

			return (argHealthCheck as IDynamicContextGetter).Get(board);
		}
	}
}
