/*
 * Carries only the file path of a local project to open.
 */
namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    public class OpeningLocalProject
    {
        public string Path { get; set; }
    }
}
