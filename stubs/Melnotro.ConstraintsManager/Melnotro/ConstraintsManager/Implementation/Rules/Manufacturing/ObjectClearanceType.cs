// Stand-in for the host's Melnotro.ConstraintsManager.Implementation.Rules.Manufacturing.ObjectClearanceType: the object kinds of the clearance matrix.
namespace Melnotro.ConstraintsManager.Implementation.Rules.Manufacturing
{
    public enum ObjectClearanceType
    {
        Arc,
        Track,
        SmdPad,
        ThPad,
        Via,
        Fill,
        Polygon,
        Region,
        Copper,
        Text
    }
}
