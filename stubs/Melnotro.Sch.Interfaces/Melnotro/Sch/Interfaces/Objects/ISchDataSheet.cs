// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataSheet.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataSheet : ISchDataDocument, ISchDataContainer
    {
        System.Collections.Generic.List<ISchDataReuseBlockInfo> GetReuseBlockInfoList();
        void ResetPartsGeneralField();
        int CountAllLevels();
        ISchDataParameter GetParameterByName(string name);
        bool IsNewDocument { get; }
        void SetHasUnsavedUniqueIdsChanges(bool value);
        void SetNetColorsCache(Compilation.INetColorsCache value);
        RT_SchDataModel.ISchDataObject GetObjectByUniqueId(string uniqueId);
    }
}
