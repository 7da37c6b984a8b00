/*
 * Plain holder of a settable bunch object name, with no behaviour of its own.
 */
namespace InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessBunchObjects
{
    public class HarnessBunchObjectWrapper : IHarnessBunchObject
    {
        public string Name { get; set; }
    }
}
