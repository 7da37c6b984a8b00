/*
 * Measures named operations with one reusable stopwatch per name and keeps per-name statistics:
 * call count and total, minimum and maximum time. StartMeasureTime must come before the matching
 * EndMeasureTime for the same name; End folds the elapsed time into the statistics, while Cancel
 * only stops the watch. The text form lists the operations by total time, longest first, in
 * aligned columns.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Collections.Generic;
using System.Text;


namespace Melnotro.Performance.StackWalk
{
    public sealed class OperationInfo
    {
        public OperationInfo(string operationName)
        {
            OperationName = operationName;
        }

        public string OperationName { get; }

        public int CallCount { get; set; }

        public TimeSpan AllExecTime { get; set; }

        public TimeSpan MinExecTime { get; set; }

        public TimeSpan MaxExecTime { get; set; }

        /// <summary>
        /// Integer tick division, e.g. 10 ticks over 3 calls gives 3 ticks; with no calls it
        /// returns zero instead of dividing by zero.
        /// </summary>
        public TimeSpan AvgExecTime
        {
            get
            {
                if (CallCount != 0)
                {
                    return new TimeSpan(AllExecTime.Ticks / CallCount);
                }
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// indent is the column width for the name: a 4-character name with indent 10 gets 6
        /// spaces, a longer name gets none, and a tab follows either way.
        /// </summary>
        public string ToString(int indent = 0)
        {
            return OperationName
                + new string(' ', Math.Max(0, indent - OperationName.Length)) + "\t"
                + $"calls: {CallCount}\t"
                + "time: " + AllExecTime.ToStringRounded() + "\t"
                + "min: " + MinExecTime.ToStringRounded() + "\t"
                + "avg: " + AvgExecTime.ToStringRounded() + "\t"
                + "max: " + MaxExecTime.ToStringRounded();
        }
    }


    public sealed class DebugHelper
    {
        private readonly Dictionary<string, Stopwatch> timers = new Dictionary<string, Stopwatch>();
        private readonly Dictionary<string, OperationInfo> statistics = new Dictionary<string, OperationInfo>();

        /// <summary>
        /// Reuses the watch stored for the name, and Restart zeroes it, so overlapping starts of
        /// one name share a single timing.
        /// </summary>
        public void StartMeasureTime(string operationName)
        {
            if (!timers.TryGetValue(operationName, out var watch))
            {
                watch = new Stopwatch();
                timers[operationName] = watch;
            }
            watch.Restart();
        }

        public void EndMeasureTime(string operationName)
        {
            if (!timers.TryGetValue(operationName, out var watch))
            {
                throw new Exception($"Call StartMeasureTime first for operation {operationName}");
            }
            watch.Stop();
            if (!statistics.TryGetValue(operationName, out var opInfo))
            {
                opInfo = new OperationInfo(operationName);
                statistics[operationName] = opInfo;
            }
            opInfo.CallCount++;
            opInfo.AllExecTime += watch.Elapsed;
            // The first call sets both min and max directly, since the zero defaults would
            // otherwise keep the minimum at zero.
            if (opInfo.CallCount == 1 || watch.Elapsed < opInfo.MinExecTime)
            {
                opInfo.MinExecTime = watch.Elapsed;
            }
            if (opInfo.CallCount == 1 || watch.Elapsed > opInfo.MaxExecTime)
            {
                opInfo.MaxExecTime = watch.Elapsed;
            }
        }

        /// <summary>
        /// Stops the watch without recording anything; an unknown name is ignored.
        /// </summary>
        public void CancelMeasureTime(string operationName)
        {
            if (timers.TryGetValue(operationName, out var watch))
            {
                watch.Stop();
            }
        }

        /// <summary>
        /// Returns null for an unknown name, whereas GetOperationByName throws.
        /// </summary>
        public OperationInfo FindOperationByName(string operationName)
        {
            if (statistics.TryGetValue(operationName, out var opInfo))
            {
                return opInfo;
            }
            return null;
        }

        public OperationInfo GetOperationByName(string operationName)
        {
            if (statistics.TryGetValue(operationName, out var opInfo))
            {
                return opInfo;
            }
            throw new Exception($"Operation {operationName} not found");
        }

        public void Clear()
        {
            timers.Clear();
            statistics.Clear();
        }

        public override string ToString()
        {
            StringBuilder str = new StringBuilder();
            var sortedList = statistics.Values.ToList();
            sortedList.Sort(
                (item1, item2) => item2.AllExecTime.CompareTo(item1.AllExecTime)
                );
            // DefaultIfEmpty keeps Max from throwing when nothing was recorded; the width is then
            // 0 and the result empty.
            var maxSpaces = sortedList.Select(opInfo => opInfo.OperationName.Length).DefaultIfEmpty(0).Max();
            for (int index = 0; index < sortedList.Count; index++)
            {
                // The last line gets no line break after it.
                if (index == sortedList.Count - 1)
                {
                    str.Append(sortedList[index].ToString(maxSpaces));
                }
                else
                {
                    str.AppendLine(sortedList[index].ToString(maxSpaces));
                }
            }
            return str.ToString();
        }
    }
}
