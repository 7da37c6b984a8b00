// Stand-in for the host's interop interface RT_SchDataModel.ISchDataModelHelper: the host's services that the schematic server hands to the data model through SetHelper.
namespace RT_SchDataModel
{
    public interface ISchDataModelHelper
    {
    }
}
