// Stand-in for the host BOM engine's Melnotro.ActiveBOM.Options.BomPageOptions: holds what is set.
namespace Melnotro.ActiveBOM.Options
{
    public class BomPageOptions : IBomPageOptions
    {
        public bool Landscape { get; set; }

        public int Margin { get; set; } = 300;
    }
}
