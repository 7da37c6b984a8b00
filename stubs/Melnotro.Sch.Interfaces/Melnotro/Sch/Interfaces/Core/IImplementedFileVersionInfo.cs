// Stand-in for the host's Melnotro.Sch.Interfaces.Core.IImplementedFileVersionInfo: the file versions this program can read, as written into a saved sheet.
namespace Melnotro.Sch.Interfaces.Core
{
    public interface IImplementedFileVersionInfo
    {
        string ImplementedFileVersionInfo { get; }
    }
}
