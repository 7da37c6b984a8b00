/*
 * Holds one string constant whose value is the word Performance.
 */
namespace RT_PerformanceAnalytics
{
    public class Consts
    {
        public const string cPerformance = "Performance";
    }
}
