// Stand-in for the Teigha library's Teigha.DatabaseServices.DwgVersion: the drawing file versions.
namespace Teigha.DatabaseServices
{
    public enum DwgVersion
    {
        AC1009,
        AC1012,
        AC1014,
        AC1015,
        AC1800,
        AC1021,
        AC1024,
        AC1027,
        AC1032
    }
}
