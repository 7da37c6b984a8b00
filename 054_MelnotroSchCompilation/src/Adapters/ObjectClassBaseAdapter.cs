using Melnotro.Sch.SignalCreator.Model;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// Common part of the compiled classes (net, component, channel and differential pair classes,
    /// class clusters): a named group of objects.
    /// </summary>
    public abstract class ObjectClassBaseAdapter : BaseAdapter
    {
        protected ObjectClassBaseAdapter(Layer3Id id, string name)
            : base(id)
        {
            Name = name;
        }

        public string Name { get; }

        public override string DM_ShortDescriptorString() => Name;
    }
}
