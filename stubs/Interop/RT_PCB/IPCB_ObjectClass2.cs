// Stand-in for the host's interop interface RT_PCB.IPCB_ObjectClass2.
namespace RT_PCB
{
    public interface IPCB_ObjectClass2
    {
        TClassMemberKind GetState_MemberKind();
        int GetState_MembersCount();
        string GetState_Name();
        string GetState_MemberName(int index);
    }
}
