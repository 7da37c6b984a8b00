// Stand-in for the host's interop interface RT_PCB.IPCB_ClearanceConstraint.
namespace RT_PCB
{
    public interface IPCB_ClearanceConstraint : IPCB_Rule
    {
        TNetScope GetState_NetScope();
        string GetState_Scope1Expression();
        void SetState_Name(string name);
        void SetState_Scope1Expression(string expression);
        void SetState_Scope2Expression(string expression);
        void SetState_NetScope(TNetScope scope);
    }
}
