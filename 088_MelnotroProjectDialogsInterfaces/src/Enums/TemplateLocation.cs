/*
 * Tells where a template is kept; Unlocated is the default, zero value.
 */
namespace Melnotro.ProjectDialogs.Interfaces.Enums
{
    public enum TemplateLocation
    {
        Unlocated,
        Public,
        Enterprise
    }
}
