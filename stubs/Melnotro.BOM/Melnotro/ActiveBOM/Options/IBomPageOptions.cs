// Stand-in for the host BOM engine's Melnotro.ActiveBOM.Options.IBomPageOptions: page setup of an exported sheet.
namespace Melnotro.ActiveBOM.Options
{
    public interface IBomPageOptions
    {
        bool Landscape { get; }

        /// <summary>Page margin in mils.</summary>
        int Margin { get; }
    }
}
