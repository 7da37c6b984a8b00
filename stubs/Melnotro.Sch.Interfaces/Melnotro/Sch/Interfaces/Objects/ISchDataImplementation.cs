// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataImplementation: a model (footprint, simulation...) of a component.
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataImplementation : ISchDataContainer
    {
        string GetModelName();
        string GetModelType();
        void SetModelName(string value);
        void SetModelType(string value);
        void SetDescription(string value);
        void SetIsCurrent(bool value);
        bool GetIsCurrent();
        ISchDataObject GetMap();
        string GetDescription();
        bool GetIntegratedModel();
        bool GetUseComponentLibrary();
        void SetUseComponentLibrary(bool value);
        string GetModelItemGUID();
        string GetModelVaultGUID();
        string GetModelRevisionGUID();
        ISchDataModelDatafileLinkList GetDatafileLinkList();
    }
}
