// Stand-in for the host's interop interface RT_SchDataModel.ISchDataColorPreferences.
namespace RT_SchDataModel
{
    public interface ISchDataColorPreferences
    {
    }
}
