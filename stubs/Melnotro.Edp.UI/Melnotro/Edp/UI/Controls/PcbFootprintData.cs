// Stand-in for the host's Melnotro.Edp.UI.Controls.PcbFootprintData: what the footprint preview shows of a component's footprint.
namespace Melnotro.Edp.UI.Controls
{
    public class PcbFootprintData
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Library { get; set; }
        public PreviewInfo PcbPreviewModel { get; set; }
        public bool IsLoaded { get; set; }
        public bool IsManaged { get; set; }
        public string ErrorMessage { get; set; }
    }
}
