/*
 * Holds document-kind strings for PCB, PCB library and Pcb3DR documents, together with fixed
 * height values for the net information, pad/via visualizer and pad stack layouts.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow
{
    internal static class Constants
    {
        public const string PcbDocumentKind = "PCB";

        public const string PcbLibDocumentKind = "PCBLIB";

        public const string Pcb3DRDocumentKind = "Pcb3DR";

        public const double NetInformationAdditionalViewMinHeight = 21.0;

        public const double PadViaVisualizerViewHeight = 249.0;

        public const double PadStackHeaderHeight = 20.0;

        public const double PadStackLayerRowHeight = 24.0;
    }
}
