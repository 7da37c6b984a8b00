/*
 * Declares a named harness bunch object and a subtype whose assigned state can be read and set.
 */
namespace InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessBunchObjects
{
    public interface IHarnessBunchObject
    {
        string Name { get; }
    }

    public interface IHarnessBundleAssignableObject : IHarnessBunchObject
    {
        bool IsAssigned { get; set; }
    }
}
