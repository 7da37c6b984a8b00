// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.ProjectFile: a file of a project.
namespace Melnotro.Sdk.DxpAppServer
{
    public class ProjectFile
    {
        public byte[] Data { get; set; }
    }
}
