/*
 * Maps a layer kind to its localized display text from the resources. The handled kinds are
 * Signal, Paste, Solder and Hole, and any other value yields null.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Properties;




namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers
{
    public static class LayerKindToStringHelper
    {
        public static string Convert(LayerKind layerKind)
        {
            switch (layerKind)
            {
                case LayerKind.Signal:
                    return Resources.BoardParameters_SignalLayer;
                case LayerKind.Paste:
                    return Resources.BoardParameters_PasteLayer;
                case LayerKind.Solder:
                    return Resources.BoardParameters_SolderLayer;
                case LayerKind.Hole:
                    return Resources.BoardParameters_HoleLayer;
            }
            return null;
        }
    }
}
