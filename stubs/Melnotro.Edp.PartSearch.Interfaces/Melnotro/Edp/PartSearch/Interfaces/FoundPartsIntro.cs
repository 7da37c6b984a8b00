// Stand-in for the part search contract Melnotro.Edp.PartSearch.Interfaces.FoundPartsIntro: how many parts a search would find.
namespace Melnotro.Edp.PartSearch.Interfaces
{
    public class FoundPartsIntro
    {
        public bool Success { get; set; }
        public int CountWithModels { get; set; }
        public string ErrorText { get; set; }
    }
}
