using Melnotro.Sch.SignalCreator.Model;

namespace Melnotro.Sch.Compilation.Adapters.PropertiesDataModel
{
    /// <summary>
    /// The properties of a net of a logical document: its net is the one the logical document
    /// itself compiled, so its local name is its own name rather than one looked up in the logical
    /// document again.
    /// </summary>
    public class LogicalNetPropertiesAdapter : NetPropertiesAdapter
    {
        public LogicalNetPropertiesAdapter(ObjectInfo objectOccurrence, NetAdapter baseNet, DocumentLogicalAdapter ownerDocument)
            : base(objectOccurrence, baseNet, ownerDocument)
        {
        }

        public override string GetLocalName()
        {
            return GetGlobalName();
        }
    }
}
