/*
 * Renders callstacks and capture parameters as a human-readable text report. The report has three
 * parts: a header of recognised parameters aligned in a name column, a "Loaded modules" section
 * listing load paths, and one numbered block per callstack. Modules come from the base class's
 * GetCallstackModules and stack order from its GetSortedCallstacks. Each block shows the thread
 * id, the time since the first listed callstack and its numbered frames.
 */
using Melnotro.Performance.Common;
using Melnotro.Performance.StackWalk;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Melnotro.Performance.ExportImport
{
    public sealed class TextReportCallstackExporter : CallstackTextExporter
    {
        private readonly struct ParamNameValue
        {
            public readonly string Name;
            public readonly string Value;

            public ParamNameValue(string name, string value)
            {
                Name = name;
                Value = value;
            }
        }

        /// <summary>
        /// Only the keys named in the switch are reported, each with a display label and a format
        /// of its own, and in the parameters' index order. TimeStamp is read as DateTime ticks and
        /// formatted with the invariant culture. The memory and disk sizes go through
        /// ToStringByteSize.
        /// </summary>
        private static ICollection<ParamNameValue> GetTextParameters(IParameters parameters)
        {
            var paramList = new List<ParamNameValue>(parameters.Count);

            for (var i = 0; i < parameters.Count; ++i)
            {
                var paramName = parameters.GetKey(i);
                var paramValue = parameters.GetValue(i);

                string textValueName = null;
                string textValue = null;

                switch (paramName)
                {
                    case "TimeStamp":
                        textValueName = "Date/time";
                        textValue = new DateTime(paramValue.AsInteger()).ToString(CultureInfo.InvariantCulture);
                        break;
                    case "TargetProcess":
                        textValueName = "Target process";
                        textValue = paramValue.AsString();
                        break;
                    case "ComputerName":
                        textValueName = "Computer name";
                        textValue = paramValue.AsString();
                        break;
                    case "UserName":
                        textValueName = "User name";
                        textValue = paramValue.AsString();
                        break;
                    case "WindowsVersionString":
                        textValueName = "Windows version";
                        textValue = paramValue.AsString();
                        break;
                    case "TotalPhysicalMemory":
                        textValueName = "Total physical memory";
                        textValue = paramValue.AsInteger().ToStringByteSize();
                        break;
                    case "FreePhysicalMemory":
                        textValueName = "Free physical memory";
                        textValue = paramValue.AsInteger().ToStringByteSize();
                        break;
                    case "TotalDiskSpace":
                        textValueName = "Total disk space";
                        textValue = paramValue.AsInteger().ToStringByteSize();
                        break;
                    case "FreeDiskSpace":
                        textValueName = "Free disk space";
                        textValue = paramValue.AsInteger().ToStringByteSize();
                        break;
                    case "GDIHandlesCount":
                        textValueName = "GDI handles";
                        textValue = paramValue.AsInteger().ToString();
                        break;
                }

                // Unrecognised keys leave both label and value null and are dropped here.
                if (!string.IsNullOrEmpty(textValueName) && textValue != null)
                {
                    paramList.Add(new ParamNameValue(textValueName, textValue));
                }
            }
            return paramList;
        }

        private static void WriteParametersText(StringBuilder sb, IParameters parameters, ICallstackList callstacks)
        {
            var paramList = GetTextParameters(parameters);

            if (callstacks != null && callstacks.Count > 0)
            {
                // The callstack count is appended after all parameter lines, and only when there
                // is at least one callstack.
                paramList.Add(new ParamNameValue("Callstacks captured", callstacks.Count.ToString()));
            }

            // Labels are padded to the widest one so the colons line up; with "User name" (9) and
            // "Computer name" (13) this gives "User name     : value".
            var maxNameLength = paramList.Max(p => p.Name.Length);
            foreach (var param in paramList)
            {
                sb.AppendLine(param.Name.PadRight(maxNameLength) + " : " + param.Value);
            }
        }

        private static void WriteModulesText(StringBuilder sb, IEnumerable<ModuleInfo> modules)
        {
            // The leading newline leaves a blank line between the parameter header and this
            // section.
            sb.AppendLine("\nLoaded modules");
            foreach (var module in modules)
            {
                sb.AppendLine(module.LoadPath);
            }
        }

        private static void WriteStacksText(StringBuilder sb, IList<ICallstack> callstacks)
        {
            // The first callstack whose timestamp is nonzero sets the reference point. Offsets are
            // tick differences shown in milliseconds: a gap of 25,000 ticks prints as "2.500".
            long startTime = 0;
            for (var sampleIndex = 0; sampleIndex < callstacks.Count; ++sampleIndex)
            {
                var stack = callstacks[sampleIndex];
                if (startTime == 0)
                {
                    startTime = stack.TimeStamp;
                }

                var captureTime = new TimeSpan(stack.TimeStamp - startTime).TotalMilliseconds.ToString("#0.000");
                sb.AppendLine(string.Format("\nCallstack {0} for thread Id{1}, capture time {2}",
                    sampleIndex + 1, stack.SourceThreadId, captureTime));

                // The frame-number column is as wide as the digit count of the frame total; with
                // 12 frames, frame 3 prints as " 3 Name".
                var stackFrameListLength = stack.Frames.Count.ToString().Length;
                for (var frameIndex = 0; frameIndex < stack.Frames.Count; frameIndex++)
                {
                    var frame = stack.Frames[frameIndex];

                    // Managed frames with no name are left out, but numbering uses the original
                    // index, so the printed numbers can have gaps.
                    if (!frame.IsManaged || !string.IsNullOrEmpty(frame.Name))
                    {
                        sb.AppendLine((frameIndex + 1).ToString().PadLeft(stackFrameListLength) + " " + frame.Name);
                    }
                }
            }
        }

        public override string ExportToText(ICallstackList callstacks, IParameters parameters)
        {
            // An empty list produces an empty report, with no header or module section.
            if (callstacks.Count == 0)
            {
                return string.Empty;
            }

            var sb = new StringBuilder();
            // The parameter header is written only when parameters are supplied.
            if (parameters != null)
            {
                WriteParametersText(sb, parameters, callstacks);
            }

            if (callstacks != null)
            {
                var modulesDict = GetCallstackModules(callstacks);
                WriteModulesText(sb, modulesDict.Values);

                var sortedStacks = GetSortedCallstacks(callstacks);
                WriteStacksText(sb, sortedStacks);
            }

            return sb.ToString();
        }
    }
}
