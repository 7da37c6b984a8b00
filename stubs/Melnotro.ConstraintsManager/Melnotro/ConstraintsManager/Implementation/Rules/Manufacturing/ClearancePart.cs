// Stand-in for the host's Melnotro.ConstraintsManager.Implementation.Rules.Manufacturing.ClearancePart: one row of the clearance matrix.
namespace Melnotro.ConstraintsManager.Implementation.Rules.Manufacturing
{
    public class ClearancePart
    {
        public string Name { get; set; }

        public ObjectClearanceType ClearanceType { get; set; }
    }
}
