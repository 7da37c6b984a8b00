// Stand-in for the host's interop class RT_Workspace.Utils.VariantUtils.ParameterData: the ids of a part's own fields that a variant may vary.
namespace RT_Workspace.Utils.VariantUtils
{
    public static class ParameterData
    {
        public enum ParameterId
        {
            Comment,
            Description,
            Footprint
        }
    }
}
