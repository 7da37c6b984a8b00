/*
 * Starts a process by trying up to three start strategies in order and returning the result of the
 * first one that does not throw. The strategies start with the settings as given, then with
 * UseShellExecute forced on, then forced off. Every public overload builds or passes a
 * ProcessStartInfo to SafeStartProcessImpl, which returns null when all three attempts throw.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security;

namespace Melnotro.Dxp.Classes.Utils
{
    /// <summary>
    /// Helper class for Process. Special class for minimize code duplicating.
    /// </summary>
    public static class ProcessHelper
    {
        /// <summary>
        /// Sequence of strategies for run process
        /// </summary>
        private static readonly List<Func<ProcessStartInfo, Tuple<bool, Process>>> ProcessStartTries;
        
        static ProcessHelper()
        {
            ProcessStartTries = new List<Func<ProcessStartInfo, Tuple<bool, Process>>>();
            // The order matters: the caller's own settings are tried before either override.
            ProcessStartTries.Add(DefaultExecutionTry);
            ProcessStartTries.Add(UseShellExecutionTry);
            ProcessStartTries.Add(UnuseShellExecutionTry);
        }
        
        #region SafeStartProcess overloads

        public static Process SafeStartProcess(string fileName)
        {
            return SafeStartProcessImpl(new ProcessStartInfo(fileName));
        }

        public static Process SafeStartProcess(ProcessStartInfo startInfo)
        {
            return SafeStartProcessImpl(startInfo);
        }

        public static Process SafeStartProcess(string fileName, string arguments)
        {
            return SafeStartProcessImpl(new ProcessStartInfo(fileName, arguments));
        }

        /// <summary>
        /// Process.Start rejects credentials while UseShellExecute is true, so when the setting
        /// starts out true, these overloads can only succeed on the third attempt.
        /// </summary>
        public static Process SafeStartProcess(string fileName, string userName, SecureString password, string domain)
        {
            return SafeStartProcessImpl(new ProcessStartInfo(fileName)
                                  {
                                       UserName = userName,
                                       Password = password,
                                       Domain = domain
                                   });
        }

        public static Process SafeStartProcess(string fileName, string arguments, string userName, SecureString password, string domain)
        {
            return SafeStartProcessImpl(new ProcessStartInfo(fileName, arguments)
                                   {
                                        UserName = userName,
                                        Password = password,
                                        Domain = domain
                                   });
        }

        #endregion

        #region Strategies for execute strategy by ProcessStartTries list
        private static Process SafeStartProcessImpl(ProcessStartInfo startInfo)
        {
            // Every strategy changes the same startInfo, so each try sees UseShellExecute as the
            // previous try left it. The caller's object keeps the last value after this returns.
            foreach (var tryStrategy in ProcessStartTries)
            {
                Tuple<bool, Process> executionInfo = tryStrategy(startInfo);
                if (executionInfo.Item1)
                {
                    // Item2 can be null even on success, because Process.Start returns null when
                    // it starts no new process, for example when an existing one is reused.
                    return executionInfo.Item2;
                }
            }

            // Null here means every strategy threw; it cannot be told apart from a successful
            // start that returned no process.
            return null;
        }

        /// <summary>
        /// Try strategy: as is
        /// </summary>
        private static Tuple<bool, Process> DefaultExecutionTry(ProcessStartInfo startInfo)
        {
            // Passing null leaves UseShellExecute at whatever value it already has.
            return ShellExecutionRunImpl(startInfo, null);
        }

        /// <summary>
        /// Try strategy: UseShellExecution = true
        /// </summary>
        private static Tuple<bool, Process> UseShellExecutionTry(ProcessStartInfo startInfo)
        {
            return ShellExecutionRunImpl(startInfo, true);
        }

        /// <summary>
        /// Try strategy: UseShellExecution = false
        /// </summary>
        private static Tuple<bool, Process> UnuseShellExecutionTry(ProcessStartInfo startInfo)
        {
            return ShellExecutionRunImpl(startInfo, false);
        }

        /// <summary>
        /// Helper method for handling UseShellExecution = true/false
        /// </summary>
        private static Tuple<bool, Process> ShellExecutionRunImpl(ProcessStartInfo startInfo, bool? useShellExecute)
        {
            Process process = null;
            bool isSuccess;
            try
            {
                if (useShellExecute != null)
                {
                    startInfo.UseShellExecute = useShellExecute.Value;
                }

                process = Process.Start(startInfo);
                isSuccess = true;
            }
            catch (Exception)
            {
                // Any exception, such as a missing file or denied access, only marks the attempt
                // as failed and is then discarded.
                isSuccess = false;
            }

            return new Tuple<bool, Process>(
                isSuccess,
                process);
        }
        #endregion
    }
}
