// Stand-in for the host's interop struct RT_PCB.TV7_PadCache: the mask expansions a pad or via stack keeps.
namespace RT_PCB
{
    public struct TV7_PadCache
    {
        public int PasteMaskExpansion;
        public int SolderMaskExpansion;
        public int SolderMaskBottomExpansion;
        public bool UseSeparateExpansions;
    }
}
