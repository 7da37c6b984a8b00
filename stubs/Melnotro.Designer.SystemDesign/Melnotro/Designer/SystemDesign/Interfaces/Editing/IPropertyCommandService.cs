// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.Interfaces.Editing.IPropertyCommandService: the service that runs property commands.
namespace Melnotro.Designer.SystemDesign.Interfaces.Editing
{
    public interface IPropertyCommandService
    {
    }
}
