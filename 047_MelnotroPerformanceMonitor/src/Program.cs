/*
 * Entry point that attaches to one running process and hands it to a CallstackCapturer watched by
 * a Watcher. Main parses the options, sets up logging, and returns 0 or 1 depending on whether Run
 * throws. Run checks the process id, the target process and the session id, builds the capturer
 * for the chosen thread and a Watcher around it, then blocks until the watch loop ends. Each time
 * the capturer raises DumpCallstacksEvent, the stacks are exported, together with product and
 * machine details, to a timestamped zip in the profiler data folder.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Melnotro.Performance.Common;
using Melnotro.Performance.ExportImport;
using Melnotro.Performance.StackWalk;
using Melnotro.Performance.WinAPI;

namespace Melnotro.Performance.Monitor
{
    internal class Program
    {
        /// <summary>
        /// These are passed to the capturer and logged as captures per second and as the maximum
        /// time in the alert state.
        /// </summary>
        private const int NormalCaptureRate = 3;
        private const int AlertCaptureRate = 10;
        private const int AlertMaxTimeMs = 10_000;

        private static ISystemInfo systemInfo;
        private static CommandOptions commandOptions;
        private static ProductInformation productInfo;
        private static Process targetProcess;
        private static string targetProcessName;
        private static int targetProcessId;
        /// <summary>
        /// Kept in a static field so the delegate handed to native code stays reachable and is not
        /// collected while the console handler is registered.
        /// </summary>
        private static Kernel32.ConsoleHandlerDelegate processExitHandler;

        static int Main(string[] args)
        {
            // Registered before anything else, so a console control signal at any later point goes
            // through ProcessExitHandler.
            processExitHandler = ProcessExitHandler;
            Kernel32.SetConsoleCtrlHandler(processExitHandler, true);

            commandOptions = new CommandOptions(args);
            Logger.Initialize(commandOptions.LogEnabled, commandOptions.LogLevel, commandOptions.ProfilerDataFolder, 0);
            Logger.Info($"<<< Start session >>>");
            try
            {
                Run();
                return 0;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return 1;
            }
            finally
            {
                Logger.Info($"<<< End session >>>");
            }
        }

        private static void Run()
        {
            if (commandOptions.ProcessId == null)
                throw new Exception("ProcessId is not defined.");

            targetProcessId = commandOptions.ProcessId.Value;
            targetProcess = SystemUtils.GetProcessById(targetProcessId);
            if (targetProcess == null)
                throw new Exception($"Process {commandOptions.ProcessId} is not running.");

            targetProcessName = $"{targetProcess.GetProcessNameWithExt()} ({targetProcessId})";
            // An explicit -threadid takes precedence; otherwise SystemUtils looks up the process's
            // UI thread. The session id is checked only after this lookup.
            var uiThreadId = commandOptions.ThreadId ?? SystemUtils.GetProcessUIThreadId(targetProcess);
            if (string.IsNullOrEmpty(commandOptions.SessionId))
                throw new Exception("SessionId is not defined.");

            systemInfo = new SystemInfo();
            // Throws if PrefFolder.ini or one of its required keys is missing; Main logs the
            // exception and returns exit code 1.
            productInfo = new ProductInformation();

            Logger.Info($"Watching {targetProcess.MainModule.FileName} ({targetProcessId})");
            Logger.Info($"Product: {productInfo.ProductName} {productInfo.ProductVersion}");
            Logger.Info($"Session id: {commandOptions.SessionId}");
            Logger.Info($"Normal capture rate: {NormalCaptureRate}/sec");
            Logger.Info($"Alert capture rate: {AlertCaptureRate}/sec");
            Logger.Info($"Maximum time in alert state: {AlertMaxTimeMs}ms");
            if (commandOptions.TestMode) Logger.Info("Test mode enabled (slowdown detection disabled)");

            using ICallstackCapturer callstackCapturer = new CallstackCapturer(
                targetProcess.Id, 
                uiThreadId, 
                NormalCaptureRate, 
                AlertCaptureRate,
                AlertMaxTimeMs);

            callstackCapturer.DumpCallstacksEvent += DumpCallstacksHandler;

            // Both using declarations are disposed at the end of Run in reverse order, so the
            // watcher is disposed before the capturer it drives.
            using var watcher = new Watcher(targetProcess, commandOptions.SessionId, callstackCapturer, commandOptions.TestMode);
            watcher.ProcessExitEvent += TargetProcessExitHandler;
            watcher.StartWatching();

            // Blocks until the watch loop exits, whether the target ended, Terminate was called,
            // or the loop threw. An exception there is only logged, so Run still returns and Main
            // returns 0.
            watcher.IsTerminated.WaitOne();
        }

        private static void DumpCallstacksHandler(object sender, DumpCallstacksEventEventArgs e)
        {
            DumpCallstacksToFile(e.Callstacks, e.Comment);
        }

        private static void TargetProcessExitHandler(object sender, ProcessExitEventArgs e)
        {
            Logger.Info($"Process {targetProcessName} has finished. Exiting...");
        }

        /// <summary>
        /// Builds the metadata written with each dump. TimeStamp and the GDI handle count are
        /// computed anew on each call.
        /// </summary>
        private static IParameters GetExportParameters()
        {
            IParameters parameters = new Parameters();
            parameters.SetStringValue("ProductName", productInfo.ProductName);
            parameters.SetStringValue("ProductVersion", productInfo.ProductVersion);
            parameters.SetStringValue("InstanceId", productInfo.InstanceId);
            parameters.SetStringValue("MachineId", systemInfo.MachineId);
            parameters.SetStringValue("AnalyticsMonitorUserId", productInfo.AnalyticsMonitorUserId);
            parameters.SetIntegerValue("TimeStamp", Utils.GetCurrentTimestamp());
            parameters.SetStringValue("TargetProcess", targetProcess.MainModule.FileName);
            parameters.SetStringValue("ComputerName", systemInfo.ComputerName);
            parameters.SetStringValue("UserName", systemInfo.UserName);
            parameters.SetStringValue("WindowsVersionString", systemInfo.WindowsVersionString);
            parameters.SetIntegerValue("WindowsMajorVersion", systemInfo.WindowsMajorVersion);
            parameters.SetIntegerValue("WindowsMinorVersion", systemInfo.WindowsMinorVersion);
            parameters.SetIntegerValue("TotalPhysicalMemory", systemInfo.TotalPhysicalMemory);
            parameters.SetIntegerValue("FreePhysicalMemory", systemInfo.FreePhysicalMemory);
            parameters.SetIntegerValue("TotalDiskSpace", systemInfo.TotalDiskSpace);
            parameters.SetIntegerValue("FreeDiskSpace", systemInfo.FreeDiskSpace);
            parameters.SetIntegerValue("GDIHandlesCount", systemInfo.GetProcessGdiHandlesCount(targetProcess.Id));
            parameters.SetStringValue("VideoControllerName", systemInfo.VideoControllerName);
            parameters.SetStringValue("VideoDriverVersion", systemInfo.VideoDriverVersion);
            parameters.SetStringValue("VideoDriverDate", systemInfo.VideoDriverDate);
            return parameters;
        }

        private static void DumpCallstacksToFile(ICallstackList callstacks, string comment)
        {
            // An empty list produces no file at all.
            if (callstacks.Count == 0)
                return;

            var outputFolder = commandOptions.ProfilerDataFolder;
            if (string.IsNullOrEmpty(outputFolder))
            {
                Logger.Error("ProfilerDataFolder cannot be empty.");
                return;
            }

            // CreateDirectory also creates any missing parent folders.
            if (!System.IO.Directory.Exists(outputFolder))
            {
                System.IO.Directory.CreateDirectory(outputFolder);
            }
            
            var stopwatch = Stopwatch.StartNew();
            ICallstackExporter exporter = new ZipMelnotroCallstackExporter();
            // The name comes from the current timestamp, and ChangeExtension turns, for example,
            // 123.zip into 123.tmp for the file being written.
            var outputFileName = $"{Utils.GetCurrentTimestamp()}.zip";
            var outputFilePath = System.IO.Path.Combine(outputFolder, outputFileName);
            var outputFilePathTmp = System.IO.Path.ChangeExtension(outputFilePath, "tmp");
            var exportParameters = GetExportParameters();
            if (!string.IsNullOrEmpty(comment))
            {
                exportParameters.SetStringValue("Comment", comment);
            }

            // The export is written to the .tmp path and renamed only once it is complete, so a
            // file with the .zip name is never a partly written export.
            exporter.ExportToFile(outputFilePathTmp, callstacks, exportParameters);
            System.IO.File.Move(outputFilePathTmp, outputFilePath);
            stopwatch.Stop();
            Logger.Debug($"{callstacks.Count} callstack(s) dumped to file {outputFileName} in {stopwatch.Elapsed.ToStringRounded()}");
        }

        /// <summary>
        /// Any console control type ends the process at once with exit code 0.
        /// </summary>
        private static bool ProcessExitHandler(CtrlType ctrlType)
        {
            Environment.Exit(0);
            return true;
        }
    }
}
