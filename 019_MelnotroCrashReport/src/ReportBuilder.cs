/*
 * Formats exception text in two shapes. GetReportText produces the full report handed to the
 * native side: a header of machine, process and exception facts, any call stack the native side
 * holds, then the managed frames. The GetExtendedExceptionSource overloads produce the tagged text
 * written into Exception.Source: a module section followed by a call stack section. The call stack
 * is either formatted here from frames or passed in ready-made.
 */
using System;

using System.Diagnostics;

using System.Globalization;

using System.Linq;

using System.Text;

using System.Threading;

using Melnotro.CrashReport.Imports;

using Melnotro.Designer.Environment;



namespace Melnotro.CrashReport

{

    internal static class ReportBuilder

    {

        private const string SectionExceptionModuleBegin = "<ExceptionModule>";

        private const string SectionExceptionModuleEnd = "</ExceptionModule>";

        private const string SectionCallStackBegin = "<CallStack>";

        private const string SectionCallStackEnd = "</CallStack>";



        /// <summary>
        /// Every header line ends with a newline, so this AppendLine adds one blank line. The
        /// managed call stack that follows has no trailing newline.
        /// </summary>
        public static string GetReportText(Exception e)

        {

            var builder = new StringBuilder();

            AddHeader(builder, e);

            builder.AppendLine();

            AddExternalCallStack(builder);

            AddCallStack(builder, e, null);



            return builder.ToString();

        }



        /// <summary>
        /// The module name comes from the innermost exception. The stack section lists the
        /// exception's frames, innermost exception first, followed by the frames of trace.
        /// </summary>
        public static string GetExtendedExceptionSource(Exception e, StackTrace trace)

        {

            var builder = new StringBuilder();

            builder.Append(SectionExceptionModuleBegin);

            builder.Append(ReportHelper.GetBaseExceptionModuleName(e));

            builder.Append(SectionExceptionModuleEnd);

            builder.AppendLine();

            builder.Append(SectionCallStackBegin);

            AddCallStack(builder, e, trace);

            builder.Append(SectionCallStackEnd);

            return builder.ToString();

        }



        /// <summary>
        /// Same layout as the other overload, but trace is inserted exactly as given; this form
        /// carries the native callstack text.
        /// </summary>
        public static string GetExtendedExceptionSource(Exception e, string trace)

        {

            var builder = new StringBuilder();

            builder.Append(SectionExceptionModuleBegin);

            builder.Append(ReportHelper.GetBaseExceptionModuleName(e));

            builder.Append(SectionExceptionModuleEnd);

            builder.AppendLine();

            builder.Append(SectionCallStackBegin);

            builder.Append(trace);

            builder.Append(SectionCallStackEnd);

            return builder.ToString();

        }



        private static void AddHeader(StringBuilder builder, Exception e)

        {

            builder.AppendLine("date/time         : " + ReportHelper.GetCurrentDateTime());

            builder.AppendLine("computer name     : " + Environment.MachineName);

            builder.AppendLine("user name         : " + EnvironmentInfo.GetUser());

            builder.AppendLine("operating system  : " + EnvironmentInfo.GetOperationSystem());

            builder.AppendLine("system language   : " + CultureInfo.CurrentCulture.EnglishName);

            builder.AppendLine("system up time    : " + EnvironmentInfo.GetSystemUptime());

            builder.AppendLine("program up time   : " + ProcessInfo.GetUptime());

            builder.AppendLine("processors        : " + EnvironmentInfo.GetProcessor());

            builder.AppendLine("physical memory   : " + EnvironmentInfo.GetPhysicalMemory());

            builder.AppendLine("free disk space   : " + EnvironmentInfo.GetDiskSpace());

            builder.AppendLine("display mode      : " + EnvironmentInfo.GetDisplay());

            builder.AppendLine("process id        : " + ProcessInfo.GetId());

            builder.AppendLine("allocated memory  : " + ProcessInfo.GetMemory());

            builder.AppendLine("command line      : " + Environment.CommandLine);

            builder.AppendLine("executable        : " + AppDomain.CurrentDomain.FriendlyName);

            builder.AppendLine("current module    : " + ReportHelper.GetBaseExceptionModuleName(e));

            builder.AppendLine("exception class   : " + e.GetType().FullName);

            builder.AppendLine("exception message : " + ReportHelper.GetExceptionMessage(e));



            bool isRemoteSession;

            // The line appears only when detection succeeds, written as 1 or 0.
            if (RemoteSessionDetector.TryGetIsRemoteSession(out isRemoteSession))

            {

                builder.AppendLine("remote session    : " + (isRemoteSession ? "1" : "0"));

            }

        }



        /// <summary>
        /// Adds nothing unless the native side reports an external error with non-empty call stack
        /// text.
        /// </summary>
        private static void AddExternalCallStack(StringBuilder builder)

        {

            if (!DxpExe.ClientApiIsExternalErrorSet())

            {

                return;

            }



            string externalCallStack;

            DxpExe.ClientApiGetExternalErrorInfo(out externalCallStack);

            if (!string.IsNullOrEmpty(externalCallStack))

            {

                builder.AppendLine(externalCallStack);

            }

        }



        /// <summary>
        /// Lays the frames out in aligned columns: offset, module, file, line and method. Each
        /// column is padded to its widest entry; with modules a.dll and System.dll, a.dll gets five
        /// trailing spaces.
        /// </summary>
        private static void AddCallStack(StringBuilder builder, Exception e, StackTrace trace)

        {

            var items = ReportCallStackBuilder.Build(e, trace);

            // An empty list would make Max throw, so nothing is written, not even the heading.
            if (!items.Any())

            {

                return;

            }



            var m = items.Select(i => i.ModuleName.Length).Max();

            var n = items.Select(i => i.UnitName.Length).Max();

            var l = items.Select(i => i.LineNumber.ToString().Length).Max();



            // Unlike the native path, this heading uses the managed thread id in uppercase hex,
            // e.g. 26 gives "thread $1A". Each row then starts with a line break.
            builder.Append($"thread ${Thread.CurrentThread.ManagedThreadId:X}:");

            foreach (var item in items)

            {

                builder.AppendLine();

                // Eight uppercase hex digits; an unknown offset of -1 prints as FFFFFFFF.
                builder.Append(item.NativeOffset.ToString("X8"));

                builder.Append(" ");

                builder.Append(item.ModuleName.PadRight(m));

                builder.Append(" ");

                builder.Append(item.UnitName.PadRight(n));

                builder.Append(" ");

                builder.Append(item.LineNumber.ToString().PadRight(l));

                builder.Append(" ");

                builder.Append(item.MethodName);

            }

        }

    }

}
