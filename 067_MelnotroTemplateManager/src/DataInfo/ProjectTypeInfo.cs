/*
 * Pairs a project kind name with the file extension used to find that project type on disk.
 */
namespace Melnotro.TemplateManager.DataInfo
{
    public class ProjectTypeInfo
    {
        public string Kind { get; }
        public string FileExtension { get; }

        public ProjectTypeInfo(string kind, string fileExtension)
        {
            Kind = kind;
            FileExtension = fileExtension;
        }
    }
}
