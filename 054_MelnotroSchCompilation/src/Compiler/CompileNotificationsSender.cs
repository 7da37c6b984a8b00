/*
 * Runs a project container's queued compile notifications for a version and type on the main
 * thread. When already on the main thread it runs them directly; otherwise a background task
 * switches synchronously to the main context. Nothing is scheduled when the container reports no
 * pending notification.
 */
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Interfaces.Compilation;
using Melnotro.Sch.Interfaces.Core;
using NLog;
using System.Threading.Tasks;

namespace Melnotro.Sch.Compilation.Compiler
{
	public static class CompileNotificationsSender
	{
		private static readonly Logger Logger = NLog.LogManager.GetCurrentClassLogger();

		public static void Send(ProjectContainer projectContainer, string projectFilePath, int projectVersion, CompileNotificationType notificationType, ICompilationController compilationController)
		{
			if (!projectContainer.HasAnyCompilationNotification(projectVersion, notificationType))
			{
				return;
			}

			if (IoCProvider.Resolve<ISynchronizationContext>().IsMainThread())
			{
				SendInternal(projectContainer, projectVersion, notificationType);
			}
			else
			{
				Task.Run(() =>
				{
					// Suspension is checked before the switch and again on the main thread, since
					// it may change while the switch waits.
					if (compilationController.IsSuspended(projectFilePath))
					{
						return;
					}

					ContextSwitcher.MainContextSync(() =>
					{
						if (compilationController.IsSuspended(projectFilePath))
						{
							return;
						}

						SendInternal(projectContainer, projectVersion, notificationType);
					});
				});
			}
		}

		private static void SendInternal(ProjectContainer projectContainer, int projectVersion, CompileNotificationType notificationType)
		{
			Logger.Info("(V{0}) CompileNotifications sending...", projectVersion);
			// Each taken notification is invoked in turn on the main thread, and a log line
			// follows each invocation.
			foreach (var notification in projectContainer.TakeCompilationNotifications(projectVersion, notificationType))
			{
				notification.Invoke();
				Logger.Info("(V{0}) CompileNotification sent.", projectVersion);
			}
		}
	}
}
