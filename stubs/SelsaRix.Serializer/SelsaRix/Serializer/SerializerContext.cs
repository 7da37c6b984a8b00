// Stand-in for the SelsaRix serializer's SelsaRix.Serializer.SerializerContext.
using SelsaRix.ConfigurationStore.Models;
using SelsaRix.Serializer.Model;
using SelsaRix.UI;

namespace SelsaRix.Serializer
{
    /// <summary>
    /// What a CAD tool tells the serializer: its settings, its product name and how it names its
    /// models on the server.
    /// </summary>
    public class SerializerContext
    {
        public ConfigurationModel Configuration { get; set; }

        public virtual string SourceProductName => ConfigurationHelper.GetSourceProductName(Configuration);

        public virtual string GetSourceID(ICADEntity entity)
        {
            return entity.SourceId;
        }

        /// <summary>
        /// The part number of the BOM made from the root entity.
        /// </summary>
        public virtual string GetBomPartNumber(ICADEntity root)
        {
            return root.Name;
        }
    }
}
