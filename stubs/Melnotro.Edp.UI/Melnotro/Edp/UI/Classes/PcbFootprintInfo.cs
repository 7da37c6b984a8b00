// Stand-in for the host's Melnotro.Edp.UI.Classes.PcbFootprintInfo: the library a footprint service found a footprint in.
namespace Melnotro.Edp.UI.Classes
{
    public class PcbFootprintInfo
    {
        public string LibraryPath { get; set; }
        public string LibrarySource { get; set; }
    }
}
