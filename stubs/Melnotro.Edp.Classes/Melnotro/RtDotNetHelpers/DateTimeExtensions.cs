// Stand-in for the host's Melnotro.RtDotNetHelpers date helpers.
using System;

namespace Melnotro.RtDotNetHelpers
{
    public static class DateTimeExtensions
    {
        public static bool IsZeroDateTime(this DateTime value) => value == default(DateTime);
    }
}
