using Melnotro.Dxp.Interfaces;
using Melnotro.Sch.DataModel;
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;
using RT_LoggerInterfaces;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Melnotro.Sch.Compilation.Log
{
	/// <summary>
	/// Logger Manager Class
	/// Not all logging is being managed by this class. Our software legacy has implemented its own custom logging
	/// system. This should be eventually removed and everything should be moved over to use NLog. It is a great, 
	/// high performant, easily customisable logger. 
	/// </summary>
	/// Example Usage
	/// Add the following at the top of the class file that requires logging:
	/// using RT_LoggerInterfaces;
	/// private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
	/// Then this can be used to add logging anywhere you want with a call to the log system:
	/// Log an informational message: Logger.Info("Hello this is an information message");
	/// More useage can be found at https://github.com/NLog/NLog/wiki
	public static class LogManager
	{
		/// <summary>
		/// Rule applies to every logger whose name starts with this namespace prefix.
		/// </summary>
		private const string LoggingRuleName = "Melnotro.Sch.*";

		static LogManager()
		{
			// Defaults hold until a client API exists; with logging off by default, nothing is
			// configured unless the client enables it.
			var loggingEnabled = false;
			var logLevel = NLog.LogLevel.Error;

			// usually the DXP API will not yet be instantiated when this is called (e.g. on startup in standalone Ark)
			// so we are using defaults, otherwise as long as we can get client API, we will be using the logging level
			// specified by users in their DXP preferences, see IClientAPI.GetLogManager() for more info
			var clientLogManager = DXP.GlobalVars.ClientApi?.GetLogManager();
			if (clientLogManager != null)
			{
				loggingEnabled = clientLogManager.GetLoggingEnabled();
				logLevel = GetLogLevel(clientLogManager.GetLogLevel());
			}

			// When disabled, NLog configuration is left untouched and no file target is created.
			if (!loggingEnabled)
			{
				return;
			}

			// only overwrite if in ArkProcess, otherwise the logger will already be configured
			// and if configured, there is no need to create a custom log file as there are already 
			// things logged and there is no point in having two separate log files
			if (ModelContext.WorksInArkProcess())
			{
				if (NLog.LogManager.Configuration != null)
				{
					// Rules are inserted at the front, in target order, and marked Final so these
					// loggers stop at them instead of also reaching later rules.
					var index = 0;
					foreach (var target in NLog.LogManager.Configuration.AllTargets)
					{
						var name = target.Name;
						if (!string.IsNullOrEmpty(name))
						{
							// Only the two standard target names get a rule; if neither exists,
							// nothing extra is logged here.
							if (name.Equals("fullFile") || name.Equals("coloredConsole")) // Melnotro standard naming for Nlog config
							{
								NLog.LogManager.Configuration.LoggingRules.Insert(index,
									new LoggingRule(LoggingRuleName, logLevel, target) { Final = true });
								++index;
							}
						}
					}
				}
			}
			else
			{
				// Outside the Ark process a configuration may not exist yet, so one is created
				// before adding targets.
				if (NLog.LogManager.Configuration == null)
				{
					NLog.LogManager.Configuration = new LoggingConfiguration();
				}
				// One file per day, keeping at most three archives, with the file held open
				// between writes.
				var logFile = new FileTarget
				{
					Name = "schematicLogFile",
					FileName = GetLogPath(),
					ArchiveNumbering = ArchiveNumberingMode.Date,
					ArchiveEvery = FileArchivePeriod.Day,
					KeepFileOpen = true,
					MaxArchiveFiles = 3,
					Layout = new SimpleLayout("${date:format=HH\\:mm\\:ss\\.fff} [${level}] ${logger}: ${message} ${exception:format=ToString}")
				};

				NLog.LogManager.Configuration.AddTarget("schematicLogFile", logFile);
				NLog.LogManager.Configuration.LoggingRules.Add(new LoggingRule(LoggingRuleName, logLevel, logFile));
				// Loggers created before this point only pick up the new rule after
				// reconfiguration.
				NLog.LogManager.ReconfigExistingLoggers();
			}
		}



		private static NLog.LogLevel GetLogLevel(TLogLevel tLogLevel)
		{
			// Any level outside the six known values throws, which would fail the static
			// constructor.
			return tLogLevel switch
			{
				TLogLevel.lmlFatal => NLog.LogLevel.Fatal,
				TLogLevel.lmlError => NLog.LogLevel.Error,
				TLogLevel.lmlWarning => NLog.LogLevel.Warn,
				TLogLevel.lmlInfo => NLog.LogLevel.Info,
				TLogLevel.lmlDebug => NLog.LogLevel.Debug,
				TLogLevel.lmlTrace => NLog.LogLevel.Trace,
				_ => throw new ArgumentOutOfRangeException($"Unhandled value for TLogLevel: {tLogLevel}"),
			};
		}

		private static string GetLogPath()
		{
			return Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + @"\Melnotro\Logs\Melnotro.Sch.log";
		}

		/// <summary>
		/// Empty on purpose: calling it forces the static constructor to run.
		/// </summary>
		public static void Init()
		{
		}

		public static void Finish()
		{
			try
			{
				// Flushes and closes targets; exceptions are swallowed so shutdown never fails.
				NLog.LogManager.Shutdown();
			}
			catch (Exception)
			{
				// Catch all as occasionally this throws an exception that can be unpredictable
				// https://nlog-project.org/2019/09/19/nlog-race-condition-during-shutdown.html
			}
		}
	}
}
