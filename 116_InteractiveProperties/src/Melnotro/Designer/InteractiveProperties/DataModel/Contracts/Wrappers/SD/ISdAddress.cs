/*
 * Contract for a notifying address that exposes read-only from, to and net names as strings.
 */
namespace Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD
{
    using Melnotro.Designer.InteractiveProperties.Contracts;
    public interface ISdAddress : INotifyObject
    {
        string FromName { get; }
        string ToName { get; }
        string NetName { get; }
    }
}
