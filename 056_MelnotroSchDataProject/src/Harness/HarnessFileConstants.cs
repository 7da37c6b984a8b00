/*
 * Prefix marking a locked definition line, written by the writer and detected by the reader.
 */
namespace Melnotro.Sch.Data.Project.Harness
{
    public static class HarnessFileConstants
    {
        public const string LockedKeyword = "LOCKED;";
    }
}
