/*
 * Integer codes for status bar requests: positive values 1 to 4 pick one of four panels, while
 * negative values name actions on the bar as a whole.
 */
namespace Melnotro.WebAppHost75.Constants
{
    public static class StatusBarCommands
    {
        public const int StatusBarPanel1 = 1;
        public const int StatusBarPanel2 = 2;
        public const int StatusBarPanel3 = 3;
        public const int StatusBarPanel4 = 4;
        public const int StatusBarSetDefault = -1;
        public const int StatusBarWindowCaption = -2;
        /// <summary>
        /// Push and pop, progress-bar start, stop and step, and the begin/end pairs for complex and
        /// undetermined operations each have a distinct negative code.
        /// </summary>
        public const int StatusBarPush = -3;
        public const int StatusBarPop = -4;
        public const int StatusBarProgressBarStart = -5;
        public const int StatusBarProgressBarStop = -6;
        public const int StatusBarProgressBarStep = -7;
        public const int StatusBarComplexOpBegin = -8;
        public const int StatusBarComplexOpEnd = -9;
        public const int StatusBarUndeterminedOpBegin = -10;
        public const int StatusBarUndeterminedOpEnd = -11;
    }
}
