// Stand-in for the host's interop interface RT_SchDataModel.ISchDataFontManager.
namespace RT_SchDataModel
{
    public interface ISchDataFontManager
    {
    }
}
