/*
 * Builds a plain-text snapshot of the current process for a COM caller, in three blocks separated
 * by blank lines. The blocks hold USER and GDI handle counts; virtual, private and GC heap sizes;
 * and this process's CLR memory performance counter values. A failure in a later block leaves the
 * earlier text in place.
 */
using System;

using System.Diagnostics;

using System.Linq;

using System.Runtime.InteropServices;

using System.Text;

using Melnotro.CrashReport.Imports;



namespace Melnotro.CrashReport

{

    [ComVisible(true)]

    public class CustomReportData: IReportData

    {

        private const string ClrMemoryCategoryName = ".NET CLR Memory";



        public string GetReport()

        {

            var builder = new StringBuilder();

            // An exception in any block ends the report at that point; whatever was appended
            // before it is still returned.
            try

            {

                AppendGuiObjectsReport(builder);

                builder.AppendLine();

                AppendMemoryReport(builder);

                builder.AppendLine();

                AppendClrMemoryReport(builder);

            }

            catch
            {

                // сообщение не должно перетираться

            }

            return builder.ToString();

        }



        private void AppendGuiObjectsReport(StringBuilder builder)

        {

            builder.AppendLine("// GUI objects");

            builder.AppendLine($"user objects : {User32Dll.GetGuiResources(Process.GetCurrentProcess().Handle, User32Dll.GR_USEROBJECTS)}");

            builder.AppendLine($"gdi objects  : {User32Dll.GetGuiResources(Process.GetCurrentProcess().Handle, User32Dll.GR_GDIOBJECTS)}");

        }



        private void AppendMemoryReport(StringBuilder builder)

        {

            builder.AppendLine("// Memory");

            builder.AppendLine($"virtual memory  : {Process.GetCurrentProcess().VirtualMemorySize64}");

            builder.AppendLine($"private memory  : {Process.GetCurrentProcess().PrivateMemorySize64}");

            builder.AppendLine($"gc total memory : {GC.GetTotalMemory(false)}");

        }



        private void AppendClrMemoryReport(StringBuilder builder)

        {

            // ToList drains the lazy sequence, disposing each counter once its value has been
            // read. If reading the category fails, the exception reaches GetReport's catch and
            // this block is left out.
            var counters = GetCategoryCounters(ClrMemoryCategoryName, GetInstanceName()).ToList();

            if (!counters.Any())

            {

                return;

            }



            // Names are padded to the longest one so the colons line up: with names of 12 and 20
            // characters, both are padded to 20. The Any check above keeps Max from throwing on an
            // empty list.
            var maxLength = counters.Select(counter => counter.Key.Length).Max();

            builder.AppendLine("// .NET CLR Memory");



            foreach (var counter in counters)

            {

                builder.AppendLine($"{counter.Key.PadRight(maxLength)} : {counter.Value:F}");

            }

        }



        private static System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, float>> GetCategoryCounters(string name, string instanceName)

        {

            // A missing category yields an empty sequence rather than an error.
            if (!PerformanceCounterCategory.Exists(name))

            {

                yield break;

            }



            var category = new PerformanceCounterCategory(name);

            foreach (var counter in category.GetCounters(instanceName))

            {

                try

                {

                    yield return new System.Collections.Generic.KeyValuePair<string, float>(counter.CounterName, counter.NextValue());

                }

                finally

                {

                    counter.Dispose();

                }

            }

        }



        private static string GetInstanceName()

        {

            // The counter instance name is the executable's file name without its extension, e.g.
            // app.exe gives app.
            return System.IO.Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName);

        }

    }

}
