/*
 * Turns an exception chain and an optional extra stack trace into a flat list of frame records for
 * ReportBuilder to print. Frames are collected from the innermost exception first, then each outer
 * one, then the extra trace. Each frame's text fields fall back to empty strings when information
 * is missing.
 */
using System;

using System.Collections.Generic;

using System.Diagnostics;

using System.IO;


using System.Reflection;



namespace Melnotro.CrashReport

{
    internal static class ReportCallStackBuilder

    {

        /// <summary>
        /// For an exception O wrapping I, the order is I's frames, then O's frames, then the frames
        /// of trace if it is given.
        /// </summary>
        public static List<ReportCallStackItem> Build(Exception e, StackTrace trace)

        {

            var items = new List<ReportCallStackItem>();

            AddStackTrace(items, e);

            if (trace != null)

            {

                AddStackTrace(items, trace.GetFrames());

            }



            return items;

        }



        private static void AddStackTrace(ICollection<ReportCallStackItem> items, Exception e)

        {

            if (e == null)

            {

                return;

            }



            //сначала отображаются inner exceptions

            if (e.InnerException != null)

            {

                AddStackTrace(items, e.InnerException);

            }



            // Frames are captured with file info, so file names and line numbers appear when
            // symbols are available.
            AddStackTrace(items, new StackTrace(e, true).GetFrames());

        }



        private static void AddStackTrace(ICollection<ReportCallStackItem> items, StackFrame[] frames)

        {

            if (frames == null)

            {

                return;

            }



            foreach (var frame in frames)

            {

                items.Add(new ReportCallStackItem(frame));

            }

        }

    }



    internal class ReportCallStackItem

    {

        public int NativeOffset

        {

            get;

            set;

        }



        public int LineNumber

        {

            get;

            set;

        }



        public string ModuleName

        {

            get;

            set;

        }



        public string UnitName

        {

            get;

            set;

        }



        public string MethodName

        {

            get;

            set;

        }



        public ReportCallStackItem(StackFrame frame)

        {

            NativeOffset = frame.GetNativeOffset();

            LineNumber = frame.GetFileLineNumber();

            // Without symbols, the file name is null and the line is 0. The empty-string fallback
            // keeps the Length calls in ReportBuilder from failing.
            UnitName = Path.GetFileNameWithoutExtension(frame.GetFileName()) ?? "";



            var method = frame.GetMethod();

            ModuleName = method == null || method.Module == null ? "" : method.Module.Name;

            // Printed as the reflected type's full name, a dot and the method name, or as empty
            // when the method or its type is missing.
            MethodName = method == null || method.ReflectedType == null ? "" : method.ReflectedType.FullName + "." + method.Name;

        }

    }

}
