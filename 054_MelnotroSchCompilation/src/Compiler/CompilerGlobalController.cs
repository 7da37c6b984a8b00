/*
 * Tracks compilation suspension per project path plus one global entry, in a dictionary guarded by
 * a lock. Null or empty paths map to the global key. A project counts as suspended when either the
 * global entry or its own entry is suspended. An entry for a path is created on its first suspend
 * and must exist before it can be resumed.
 */
using Melnotro.Sch.Compilation.Log;
using Melnotro.Sch.Interfaces.Compilation;
using NLog;
using System;
using System.Collections.Generic;

namespace Melnotro.Sch.Compilation.Compiler
{
	/// <summary>
	/// Gets ready to the suspend-capable controllers.
	/// Synchronizable.
	/// </summary>
	public class CompilerGlobalController : ICompilationController
	{
		private const string GlobalControllerName = "[GLOBAL]";
		private static readonly Logger Logger = NLog.LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Passed to every SuspendController this instance creates, the global one included.
		/// </summary>
		private readonly bool firstResumeSucceed;

		private readonly Dictionary<string, SuspendController> controllers = new Dictionary<string, SuspendController>();
		private readonly object suspendCompilationSync = new object();

		public CompilerGlobalController(bool firstResumeSucceed = false)
		{
			this.firstResumeSucceed = firstResumeSucceed;
			// Created up front because IsSuspended indexes the global key directly.
			controllers.Add(GlobalControllerName, new SuspendController(GlobalControllerName, firstResumeSucceed));
		}

		public bool SuspendCompilation()
		{
			Logger.Info("Continuous compilation suspended globally");
			return SuspendCompilation(GlobalControllerName);
		}

		private void ManageProjectPath(ref string projectPath)
		{
			if (string.IsNullOrEmpty(projectPath))
			{
				projectPath = GlobalControllerName;
			}
		}

		public bool SuspendCompilation(string projectPath)
		{
			ManageProjectPath(ref projectPath);
			lock (suspendCompilationSync)
			{
				if (!controllers.TryGetValue(projectPath, out var suspendController))
				{
					// Created lazily on first suspend; the return value is whatever
					// SuspendController.Suspend reports.
					controllers.Add(projectPath, (suspendController = new SuspendController(projectPath, firstResumeSucceed)));
				}
				return suspendController.Suspend();
			}
		}

		public bool ResumeCompilation()
		{
			var result = ResumeCompilation(GlobalControllerName);
			Logger.Info("Continuous compilation resumed globally ({0})", result);
			return result;
		}

		public bool ResumeCompilation(string projectPath)
		{
			ManageProjectPath(ref projectPath);
			lock (suspendCompilationSync)
			{
				// Resuming a path that was never suspended, or was removed, throws instead of
				// creating an entry.
				if (!controllers.TryGetValue(projectPath, out var suspendController))
				{
					// Should never happen
					throw new InvalidOperationException("Compilation controller doesn't exist: " + projectPath);
				}
				return suspendController.Resume();
			}
		}

		public bool IsSuspended(string projectPath)
		{
			ManageProjectPath(ref projectPath);
			lock (suspendCompilationSync)
			{
				// Example: with the global entry suspended every path reports true; with it
				// resumed, a path that has no entry reports false.
				return (controllers[GlobalControllerName].IsSuspended() ||
						(controllers.TryGetValue(projectPath, out var suspendController) && suspendController.IsSuspended()));
			}
		}

		public void Remove(string projectPath)
		{
			lock (suspendCompilationSync)
			{
				// The path is used as given, without mapping null or empty to the global key.
				controllers.Remove(projectPath);
			}
		}
	}
}
