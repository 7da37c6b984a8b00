/*
 * Caps the recent-project and recent-config lists at ten entries each.
 */
using PDNAnalyzer.Data;

namespace PDNAnalyzer.Common
{
    internal class OptionsConstants
    {
        public OptionsConstants() { }

        public static readonly int MaxRecentProjectCount = 10;
        public static readonly int MaxRecentConfigCount = 10;
    }
}
