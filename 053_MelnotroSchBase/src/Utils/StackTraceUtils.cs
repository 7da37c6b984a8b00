/*
 * Gives the caller's stack trace, without this method's frame, on one line joined by <-.
 */
using System;
using System.Diagnostics;

namespace Melnotro.Sch.Base.Utils;

public static class StackTraceUtils
{
    public static string GetSingleLineStackTrace()
    {
        return new StackTrace(1, true).ToString().Replace(Environment.NewLine, " <- ");
    }
}
