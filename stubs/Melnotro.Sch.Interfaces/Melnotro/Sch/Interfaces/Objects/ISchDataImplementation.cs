// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataImplementation: a model (footprint, simulation...) of a component.
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataImplementation : ISchDataObject
    {
        string GetModelName();
        string GetModelType();
        void SetIsCurrent(bool value);
        bool GetIsCurrent();
    }
}
