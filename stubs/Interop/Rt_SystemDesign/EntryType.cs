// Stand-in for the host's interop enum Rt_SystemDesign.EntryType.
namespace Rt_SystemDesign
{
    public enum EntryType
    {
        Male,
        Female,
        FemaleEntry = Female,
        etRegular = Male
    }
}
