// Stand-in for the host's interop enum RT_SchConstraintsManager.SchConstraintClearancesMatrixLayer.
namespace RT_SchConstraintsManager
{
    public enum SchConstraintClearancesMatrixLayer
    {
        Matrix,
        Outer,
        Inner
    }
}
