// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataContainer.
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataContainer : ISchDataObject
    {
        int Count();
        ISchDataObject GetAt(int index);
        int CountAllLevels();
        ISchDataParameter GetParameterByName(string name);
        System.Collections.Generic.IEnumerable<ISchDataParameter> GetParameters();
        void MoveObjectToIndex(ISchDataObject child, int index);
        System.Collections.Generic.IEnumerable<ISchDataObject> GetFieldObjects();
        System.Collections.Generic.IEnumerable<T> GetObjects<T>();
    }
}
