// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.Integrations.IppIntegrations.Document.IConstraintsManagerServerDocument: a constraints document open in the host.
namespace Melnotro.ConstraintsManager.Abstractions.Integrations.IppIntegrations.Document
{
    public interface IConstraintsManagerServerDocument
    {
        IConstraintsManagerEntity[] GetSelectedEntities();
    }
}
