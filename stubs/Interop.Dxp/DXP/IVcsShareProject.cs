// Stand-in for the host's interop interface DXP.IVcsShareProject.
namespace DXP
{
    public interface IVcsShareProject
    {
        string GetSubjectGUID();
        void SetSubjectGUID(string argValue);
        string GetServerGUID();
        void SetServerGUID(string argValue);
    }
}
