// Stand-in for CRLib.SCH.SCHCell: a symbol of a Zuken symbol library.
namespace CRLib.SCH
{
    public class SCHCell
    {
        public string Name { get; set; }
    }
}
