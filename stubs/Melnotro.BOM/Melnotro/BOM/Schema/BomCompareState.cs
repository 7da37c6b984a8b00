// Stand-in for the host BOM engine's enum Melnotro.BOM.Schema.BomCompareState: both name sets
// used in the tree, a row only in the target (removed), only in the source (added), or changed.
namespace Melnotro.BOM.Schema
{
    public enum BomCompareState
    {
        ComponentAddedInTarget,
        ComponentAddedInSource,
        PropertyValueChanged,
        Removed = ComponentAddedInTarget,
        Added = ComponentAddedInSource,
        Modified = PropertyValueChanged
    }
}
