// Stand-in for the host's interop interface RT_SchDataModel.IHarnessUtils.
namespace RT_SchDataModel
{
    public interface IHarnessUtils
    {
        SCHInterfaces.IHarnessSaveLoadUtils SaveLoadUtils();
        SCHInterfaces.IHarnessDataModelUtils DataModelUtils();
    }
}
