// Stand-in for the host's Melnotro.Controls.Wpf.TemplateLocationKind: how a template's location is managed.
namespace Melnotro.Controls.Wpf
{
    public enum TemplateLocationKind
    {
        UserProject,
        ManagedByVault,
        ExcludedByVault
    }
}
