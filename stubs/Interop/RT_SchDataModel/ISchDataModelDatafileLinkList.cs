// Stand-in for the host's interop interface RT_SchDataModel.ISchDataModelDatafileLinkList.
using Rt_Schematic;
namespace RT_SchDataModel
{
    public interface ISchDataModelDatafileLinkList
    {
        ISch_ModelDatafileLink AddNew();
        void Assign(ISchDataModelDatafileLinkList argSource);
        void Clear();
        int GetCount();
        ISch_ModelDatafileLink GetItem(int argIndex);
    }
}
