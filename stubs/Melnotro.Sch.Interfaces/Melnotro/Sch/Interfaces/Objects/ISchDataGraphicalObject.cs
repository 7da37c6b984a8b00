// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataGraphicalObject.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataGraphicalObject : ISchDataContainer
    {
        int GetOwnerPartId();
        byte GetOwnerPartDisplayMode();
        TLocation GetLocation();
        void SetLocation(TLocation value);
        uint GetColor();
        void SetColor(uint value);
        uint GetAreaColor();
        void SetAreaColor(uint value);
        void SetOwnerPartId(int value);
        void SetOwnerPartDisplayMode(byte value);
        byte GetSelectionMemoryFlags();
        void SetSelectionMemoryFlags(byte value);
        int GetUnionIndex();
        void SetUnionIndex(int value);
        bool GetGraphicallyLocked();
        void SetGraphicallyLocked(bool value);
    }
}
