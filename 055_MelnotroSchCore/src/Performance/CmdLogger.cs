/*
 * Times nested commands with a stack of per-command loggers. Starting a command pauses the one
 * below it. When a command ends, its timings are printed and the command below resumes. Every
 * other call is routed to the command on top and does nothing when the stack is empty. Each
 * command splits its time into init, finish, paint and message handling. Message time goes into
 * one bucket, or is kept per message code with nesting when DebugAdapter's detailed command
 * logging is enabled.
 */
using System.Collections.Generic;
using SCHInterfaces;

namespace Melnotro.Sch.Core.Performance
{
    public class CmdLogger : ICmdLogger
    {
        private readonly Stack<SingleCmdLogger> loggers = new Stack<SingleCmdLogger>();

        public void BeginCmd(string argName)
        {
            if (loggers.Count > 0)
            {
                loggers.Peek().Pause();
            }

            var logger = new SingleCmdLogger(argName);
            loggers.Push(logger);
            // Begin starts the init timer; EndInit stops it, BeginFinish starts the finish timer,
            // and the finish timer's EndLog result decides when EndCmd pops.
            logger.Begin();
        }

        public void EndCmd()
        {
            if (loggers.Count > 0)
            {
                var logger = loggers.Peek();
                // The command is popped and printed only when its finish logger's EndLog returns
                // true; otherwise the entry stays on top and the commands below stay paused.
                if (logger.End())
                {
                    loggers.Pop();
                    logger.PrintLog();

                    if (loggers.Count > 0)
                    {
                        loggers.Peek().Resume();
                    }
                }
            }
        }

        public void EndInit()
        {
            if (loggers.Count > 0)
            {
                loggers.Peek().EndInit();
            }
        }

        public void BeginFinish()
        {
            if (loggers.Count > 0)
            {
                loggers.Peek().BeginFinish();
            }
        }

        public void BeginMessage(int argCode)
        {
            if (loggers.Count > 0)
            {
                loggers.Peek().BeginMessage(argCode);
            }
        }

        public void EndMessage()
        {
            if (loggers.Count > 0)
            {
                loggers.Peek().EndMessage();
            }
        }

        public void BeginPaint()
        {
            if (loggers.Count > 0)
            {
                loggers.Peek().BeginPaint();
            }
        }

        public void EndPaint()
        {
            if (loggers.Count > 0)
            {
                loggers.Peek().EndPaint();
            }
        }

        private class SingleCmdLogger
        {
            private readonly string name;

            private readonly AbstractLogger paintLogger;
            private readonly AbstractLogger initLogger;
            private readonly AbstractLogger finishLogger;
            /// <summary>
            /// Single bucket for all message time, used when detailed logging is off.
            /// </summary>
            private AbstractLogger msgLogger;
            /// <summary>
            /// Per-code loggers, created on the first detailed message; current tracks nested
            /// messages so that only the innermost one accumulates time.
            /// </summary>
            private Dictionary<int, AbstractLogger> msgLoggers;
            private Stack<AbstractLogger> current;

            public SingleCmdLogger(string name)
            {
                this.name = name;
                paintLogger = new AbstractLogger(name + ".Painter");
                initLogger = new AbstractLogger(name + ".Init");
                finishLogger = new AbstractLogger(name + ".Finish");
            }

            public void BeginMessage(int code)
            {
                // The setting is read on every message, so msgLogger and msgLoggers can both exist
                // if it changes during a command; PrintLog then prints only msgLogger.
                if (!Debug.DebugAdapter.Instance.DetailedCmdLoggingEnabled)
                {
                    if (msgLogger == null)
                    {
                        msgLogger = new AbstractLogger(name + ".Msg");
                    }

                    msgLogger.BeginLog();

                    return;
                }

                if (msgLoggers == null)
                {
                    msgLoggers = new Dictionary<int, AbstractLogger>();
                    current = new Stack<AbstractLogger>();
                }

                if (current.Count > 0)
                {
                    current.Peek().Pause();
                }

                // A code seen again reuses its logger, so all messages with one code, e.g. 15,
                // report under the single name ending in .Msg_15.
                if (!msgLoggers.TryGetValue(code, out var logger))
                {
                    logger = new AbstractLogger(name + $".Msg_{code}");
                    msgLoggers.Add(code, logger);
                }

                logger.BeginLog();
                current.Push(logger);
            }

            public void EndMessage()
            {
                // Stack-based ending applies whenever detailed messages are open; otherwise the
                // single bucket is stopped.
                if (current?.Count > 0)
                {
                    current.Pop().EndLog();
                    if (current.Count > 0)
                    {
                        current.Peek().Resume();
                    }
                }
                else
                {
                    msgLogger?.EndLog();
                }
            }

            public void BeginPaint()
            {
                paintLogger.BeginLog();
            }

            public void EndPaint()
            {
                paintLogger.EndLog();
            }

            public void PrintLog()
            {
                AbstractLogger.Logger.Info(initLogger.ToString());
                AbstractLogger.Logger.Info(finishLogger.ToString());
                AbstractLogger.Logger.Info(paintLogger.ToString());

                if (msgLogger != null)
                {
                    AbstractLogger.Logger.Info(msgLogger.ToString());
                }
                else if (msgLoggers != null)
                {
                    foreach (var logger in msgLoggers.Values)
                    {
                        // Per-code lines are indented with a tab under the command's other
                        // timings.
                        AbstractLogger.Logger.Info("\t" + logger.ToString());
                    }
                }
            }

            public void Begin()
            {
                initLogger.BeginLog();
            }

            public bool End()
            {
                return finishLogger.EndLog();
            }

            public void EndInit()
            {
                initLogger.EndLog();
            }

            public void BeginFinish()
            {
                finishLogger.BeginLog();
            }

            /// <summary>
            /// Pause and Resume touch every timer but only the innermost detailed message, because
            /// the outer messages were already paused when it began.
            /// </summary>
            public void Pause()
            {
                initLogger.Pause();
                finishLogger.Pause();
                paintLogger.Pause();
                msgLogger?.Pause();
                if (current?.Count > 0)
                {
                    current.Peek().Pause();
                }
            }

            public void Resume()
            {
                initLogger.Resume();
                finishLogger.Resume();
                paintLogger.Resume();
                msgLogger?.Resume();
                if (current?.Count > 0)
                {
                    current.Peek().Resume();
                }
            }
        }
    }
}
