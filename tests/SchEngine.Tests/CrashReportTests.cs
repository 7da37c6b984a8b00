/*
 * Raises a real two-level exception chain, an ArgumentException wrapped in an
 * InvalidOperationException, and checks the extended exception source and the one-line message
 * built from it. NoInlining keeps ThrowInner and ThrowOuter as separate stack frames, so their
 * names can be found in the call stack text.
 */
using System;
using System.Runtime.CompilerServices;
using Melnotro.CrashReport;
using Xunit;

namespace SchEngine.Tests
{
    // The report's Win32 and host-export sections do not load under Mono; the managed parts are run here.
    public class CrashReportTests
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ThrowInner() => throw new ArgumentException("inner\r\nline");

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ThrowOuter()
        {
            try { ThrowInner(); }
            catch (Exception e) { throw new InvalidOperationException("outer", e); }
        }

        private static Exception Catch()
        {
            try { ThrowOuter(); }
            catch (Exception e) { return e; }
            // Not reached, since ThrowOuter always throws.
            return null;
        }

        [Fact]
        public void ExtendedSourceHoldsModuleAndInnerStackBeforeOuter()
        {
            var source = ReportBuilder.GetExtendedExceptionSource(Catch(), (System.Diagnostics.StackTrace)null);

            Assert.StartsWith("<ExceptionModule>SchEngine.Tests.dll</ExceptionModule>", source);
            Assert.Contains("<CallStack>thread $", source);
            Assert.EndsWith("</CallStack>", source);
            var inner = source.IndexOf("CrashReportTests.ThrowInner", StringComparison.Ordinal);
            // The outer frame is searched for only after the inner one, so the test passes only
            // when the inner stack is written first.
            var outer = source.IndexOf("CrashReportTests.ThrowOuter", inner + 1, StringComparison.Ordinal);
            Assert.True(inner >= 0 && outer > inner);
        }

        [Fact]
        public void MessageJoinsTheChainOnOneLine()
        {
            // The inner message's \r\n shows as two spaces. The chain is joined with " ---> " and
            // the inner exception's full type name.
            Assert.Equal("outer ---> System.ArgumentException: inner  line", ReportHelper.GetExceptionMessage(Catch()));
        }
    }
}
