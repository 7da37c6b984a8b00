/*
 * Sends unhandled exceptions to the crash reporter, one send at a time, from a pool task through
 * ContextSwitcher.MainContextSync. Exceptions that arrive while a send is pending replace the
 * stored one, so the latest is reported.
 */
using Melnotro.CrashReport;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Interfaces.Core;
using System;
using System.Threading.Tasks;

namespace Melnotro.Sch.Compilation.Compiler
{
	public class UnhandledExceptionConsumer : IUnhandledExceptionConsumer
	{
		private readonly object syncObject = new object();
		private Exception lastException;
		private bool pendingSend;

		public void Process( Exception ex )
		{
			lock ( syncObject )
			{
				lastException = ex;
				if ( !pendingSend )
				{
					pendingSend = true;
					SendReport();
				}
			}
		}

		private void SendReport()
		{
			Task.Run( () => ContextSwitcher.MainContextSync( () =>
						{
							lock ( syncObject )
							{
								CrashReporter.SendReport( lastException );
								lastException = null;
								pendingSend = false;
							}
						} ) );
		}
	}
}
