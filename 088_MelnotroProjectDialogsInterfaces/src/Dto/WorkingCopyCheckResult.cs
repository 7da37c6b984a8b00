/*
 * Outcome of checking a working-copy directory: the directory, a not-empty flag and an error text.
 */
namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    public class WorkingCopyCheckResult
    {
        public string Dir { get; set; }

        public bool IsDirNotEmpty { get; set; }

        public string Error { get; set; }
    }
}
