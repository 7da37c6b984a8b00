// Stand-in for the host's interop enum RT_SchDataModel.TModificationKind.
namespace RT_SchDataModel
{
    public enum TModificationKind
    {
    }
}
