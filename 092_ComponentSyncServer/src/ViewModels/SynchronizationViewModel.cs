/*
 * Runs one synchronization of a configuration and exposes its progress, outcome and log file to a
 * window. StartSynchronizationAsync creates a scratch folder and builds an executor for it. It
 * runs Execute on a worker task inside an execution-logging scope and maps the result or exception
 * to Status and Error. Finally it allows closing and deletes the folder. Stopping sets a flag that
 * the Progress handler reads to cancel at the next report, and also cancels the executor's token
 * source when it has one.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Dxp.Classes.Utils;
using ComponentSync.Core;
using ComponentSync.Core.Configuration;
using ComponentSync.Core.Execution;
using ComponentSync.Server.Resources;
using ComponentSync.Server.Utility;

namespace ComponentSync.Server.ViewModels
{
    public class SynchronizationViewModel : NotifyPropertyChangedBase
    {
        private static readonly RT_LoggerInterfaces.ILogger log = LoggerManager.GetLogger();

        private readonly SimpleCommand stopCommand;
        private readonly SimpleCommand openLogFileCommand;
        private readonly SynchronizationConfiguration configuration;
        /// <summary>
        /// Created per run in StartSynchronizationAsync and null until then, which
        /// StopCommandExecute tolerates through ?.
        /// </summary>
        private ISynchronizationExecutor executor;

        private bool canClose;
        private string status;
        private string error;
        /// <summary>
        /// Set only after Execute returns normally. If execution throws it stays null, so the
        /// open-log button stays hidden and the command stays disabled.
        /// </summary>
        private string finishedLogFilePath;
        private bool displayOpenLogButton;

        public SynchronizationViewModel(SynchronizationConfiguration configuration, string configurationName)
        {
            ConfigurationName = configurationName;
            this.configuration = configuration;

            stopCommand = new SimpleCommand(StopCommandExecute, StopCommandCanExecute);
            openLogFileCommand = new SimpleCommand(OpenLogCommandExecute, OpenLogCommandCanExecute);
        }

        public string ConfigurationName { get; }

        public async Task StartSynchronizationAsync()
        {
            log.Info($"Running components synchronization for '{ConfigurationName}'");

            Status = LocalizedStrings.SynchronizationWindow_Message_Starting;

            // A random name under the temp path gives each run its own folder, which is removed in
            // the finally block.
            var tempDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            try
            {
                log.Debug($"Creating temporary folder: '{tempDirectory}'");
                Directory.CreateDirectory(tempDirectory);
                executor = SynchronizationExecutorFactory.CreateExecutor(configuration, tempDirectory);

                // A stop request reaches the executor here by setting args.Cancel on the next
                // progress report. While stopping, the stop message replaces the executor's status
                // text.
                executor.Progress += (sender, args) =>
                {
                    if (IsStopping)
                    {
                        args.Cancel = true;
                        Status = LocalizedStrings.SynchronizationWindow_Message_StoppingSynchronization;
                    }
                    else
                    {
                        Status = args.Status;
                    }
                };

                var logFilePath = ComponentSync.Core.Utility.GenerateExecutionLogFilePath(ConfigurationName);
                SynchronizationResult result;

                // The logging scope is disposed once Execute finishes, including when it throws.
                using (new SynchronizationExecutionLogging(executor.NLogLoggerName, logFilePath))
                {
                    result = await Task.Run(() => executor.Execute());
                    finishedLogFilePath = logFilePath;
                }

                // Sending errors do not throw. The run is shown as finished with an error message,
                // and the Error setter then sees the recorded log path and shows the button.
                if (result.ErrorsOccured)
                {
                    Status = LocalizedStrings.SynchronizationWindow_SynchronizationFinished;
                    Error = LocalizedStrings.SynchronizationWindow_ErrorsOccurredWhileSendingDataToServer;
                }
                else
                {
                    Status = LocalizedStrings.SynchronizationWindow_SynchronizationAccomplishedSuccessfully;
                }
            }
            catch (SynchronizationException e)
            {
                // Executor-reported failures show their own message; any other exception gets a
                // generic one. Neither path sets finishedLogFilePath.
                Error = e.Message + "\nPlease see log file for details.";
                log.Warn($"Synchronization error:\n{e}");
            }
            catch (SynchronizationStoppedByUserException)
            {
                // A user stop shows only a status and sets no Error.
                Status = LocalizedStrings.SynchronizationWindow_Message_Stopped;
            }
            catch (Exception e)
            {
                Error = LocalizedStrings.SynchronizationWindow_Error_UnexpectedError + "\nPlease see log file for details.";
                log.Error($"Unexpected error occurred:\n{e}");
            }
            finally
            {
                // Closing is allowed on every outcome, including after failures.
                CanClose = true;

                try
                {
                    // Deletion runs on a worker task. A failure is only logged, so it cannot
                    // replace the run's outcome.
                    await Task.Run(() => Directory.Delete(tempDirectory, true));
                }
                catch (Exception e)
                {
                    log.Warn($"Error while deleting temporary folder '{tempDirectory}':\n{e}");
                }
            }
        }

        public string Status
        {
            get => status;
            private set => Set(ref status, value);
        }

        public string Error
        {
            get => error;
            private set
            {
                Set(ref error, value);
                // Every Error assignment recomputes the button visibility and the command's
                // availability from finishedLogFilePath.
                DisplayOpenLogButton = !string.IsNullOrEmpty(finishedLogFilePath);
                openLogFileCommand.RaiseCanExecuteChanged();
            }
        }

        public ICommand StopCommand => stopCommand;

        public ICommand OpenLogFileCommand => openLogFileCommand;

        public bool CanClose
        {
            get => canClose;
            private set => Set(ref canClose, value);
        }

        public bool DisplayOpenLogButton
        {
            get => displayOpenLogButton;
            private set => Set(ref displayOpenLogButton, value);
        }

        private bool IsStopping { get; set; }

        private bool StopCommandCanExecute()
        {
            // Stop stays available at all times, also after a run has ended and on repeated
            // clicks.
            return true;
        }

        private void StopCommandExecute()
        {
            IsStopping = true;
            // Executors without a token source are stopped only through the IsStopping flag
            // checked in the Progress handler.
            executor?.CancellationTokenSourceIfSupported?.Cancel();
            stopCommand.RaiseCanExecuteChanged();
        }

        private bool OpenLogCommandCanExecute()
        {
            return !string.IsNullOrEmpty(finishedLogFilePath);
        }

        private void OpenLogCommandExecute()
        {
            ProcessHelper.SafeStartProcess(finishedLogFilePath);
        }
    }
}
