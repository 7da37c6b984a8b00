// Stand-in for the part search engine contract ComponentDescriptor: a vault component named by item or by revision.
namespace Melnotro.Edp.PartSearch.Engine.Interfaces.EdpInteraction.ComponentPlacement
{
    public class ComponentDescriptor
    {
        public enum ComponentType
        {
            Item,
            ItemRevision
        }

        public string VaultGuid { get; set; }
        public string Guid { get; set; }
        public ComponentType Type { get; set; }
        public LastRevisionInfo LastRevisionInfo { get; set; }
    }
}
