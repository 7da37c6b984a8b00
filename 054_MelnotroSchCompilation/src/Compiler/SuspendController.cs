/*
 * Counts nested suspensions of continuous compilation for one named context and logs each change.
 * With firstResumeSucceed true, only the first Suspend reports success and one Resume clears every
 * level. Otherwise each Suspend succeeds, and each Resume undoes one level, succeeding only at
 * zero.
 */
using System;

namespace Melnotro.Sch.Compilation.Compiler
{
	internal class SuspendController
	{
		private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
		private readonly string context;
		private readonly bool firstResumeSucceed;

		private int suspendCount;

		public SuspendController( string context, bool firstResumeSucceed = true )
		{
			this.context = context;
			this.firstResumeSucceed = firstResumeSucceed;
		}

		public bool Suspend()
		{
			suspendCount++;
			Logger.Info( "Continuous compilation suspended ({0}): {1}", context, suspendCount );
			return !firstResumeSucceed || suspendCount == 1;
		}

		public bool Resume()
		{
			// Resume without a matching Suspend throws.
			if ( suspendCount == 0 )
			{
				throw new InvalidOperationException( "Continuous compilation is not suspended" );
			}
			bool success;
			if ( firstResumeSucceed )
			{
				success = true;
				suspendCount = 0;
			}
			else
			{
				success = --suspendCount == 0;
			}
			Logger.Info( "Continuous compilation resumed ({0}): {1}", context, suspendCount );
			return success;
		}

		public bool IsSuspended() => suspendCount != 0;
	}
}
