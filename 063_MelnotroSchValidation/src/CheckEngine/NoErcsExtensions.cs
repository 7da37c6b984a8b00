using Melnotro.Sch.Core.Design;
using Melnotro.Sch.SignalCreator.Model;

namespace Melnotro.Sch.Validation.CheckEngine
{
    /// <summary>
    /// The no-ERC markers that apply to a signal, or to an object on the schematic that owns it.
    /// </summary>
    public static class NoErcsExtensions
    {
        public static NoErcsCollectiveInfo GetNoErcsCollectiveInfo(this SignalInfo signal)
        {
            return SuppressionProvider.GetNoErcsCollectiveInfo(signal);
        }

        /// <summary>
        /// The schematic is found up the object's owners; an object on no schematic has no markers.
        /// </summary>
        public static NoErcsCollectiveInfo GetNoErcsCollectiveInfo(this CoreObject coreObject)
        {
            var owner = coreObject?.OwnerObject;
            while (owner != null && !(owner is SchematicData))
            {
                owner = owner.OwnerObject;
            }

            return owner is SchematicData schematic
                ? SuppressionProvider.CreateSchematicSuppressionProvider(schematic).GetNoErcsCollectiveInfo(coreObject)
                : NoErcsCollectiveInfo.Empty;
        }
    }
}
