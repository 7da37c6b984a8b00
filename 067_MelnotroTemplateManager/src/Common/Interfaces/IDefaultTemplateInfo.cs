namespace Melnotro.TemplateManager.Common.Interfaces
{
    /// <summary>
    /// The default template of one kind.
    /// </summary>
    public interface IDefaultTemplateInfo
    {
        RT_Workspace.TTemplateKind Kind();
        string DocKind();
        string Path();
        string SubKind();
        string ItemGuid();
    }
}
