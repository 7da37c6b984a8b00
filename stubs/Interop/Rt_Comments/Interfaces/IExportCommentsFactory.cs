// Stand-in for the host's interop interface Rt_Comments.Interfaces.IExportCommentsFactory: the comments report an output job makes.

namespace Rt_Comments.Interfaces
{
    public interface IExportCommentsFactory
    {
        IExportCommentsSettings CreateExportCommentsSettings();
        IExportCommentsPageRenderer CreatePageRenderer(string documentPath, IExportCommentsSettings commentsSettings, IExportCommentsRendererSettings rendererSettings);
        IExportCommentsRendererSettings CreateRendererSettings();
        bool EditSettings(IExportCommentsSettings settings, string managedProjectGuid, string vaultGuid, RT_Outputs.IOutputGenerator outputGenerator);
    }
}
