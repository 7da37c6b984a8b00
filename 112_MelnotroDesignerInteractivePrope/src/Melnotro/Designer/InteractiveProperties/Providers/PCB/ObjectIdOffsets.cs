/*
 * Defines twelve integer offsets, one per PCB object kind, in steps of 1000 from 1000 to 12000.
 * Being const, the values are compiled into calling assemblies, so changing one requires
 * rebuilding those callers.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB
{
    public static class ObjectIdOffsets
    {
        public const int PcbSmartUnion = 1000;
        public const int PcbDocumentSet = 2000;
        public const int PcbDimension = 3000;
        public const int PcbEmbeddedBoard = 4000;
        public const int PcbRegion = 5000;
        public const int PcbDocument3D = 6000;
        public const int PcbKeepOut = 7000;
        public const int PcbWirebond = 8000;
        public const int PcbDesignator = 9000;
        public const int PcbComment = 10000;
        public const int PcbTrombone = 11000;
        public const int PcbSawtooth = 12000;
    }
}
