namespace Melnotro.Performance;

/// <summary>
/// Gets information about the computer hardware and state (memory, processor, disk, video card, etc..)
/// </summary>
public interface ISystemInfo
{
    /// <summary>
    /// Gets the name of the computer.
    /// </summary>
    string ComputerName { get; }

    /// <summary>
    /// Gets the name of the local user process.
    /// </summary>
    string UserName { get; }

    /// <summary>
    /// Gets the Windows version string.
    /// </summary>
    string WindowsVersionString { get; }

    /// <summary>
    /// Gets the Windows Minor Version Number.
    /// </summary>
    int WindowsMinorVersion { get; }

    /// <summary>
    /// Gets the Windows Major Version Number.
    /// </summary>
    int WindowsMajorVersion { get; }

    /// <summary>
    /// Gets the total physical memory installed (bytes).
    /// </summary>
    long TotalPhysicalMemory { get; }

    /// <summary>
    /// Gets the free physical memory (bytes).
    /// </summary>
    long FreePhysicalMemory { get; }

    /// <summary>
    /// Gets the total disk space installed (bytes).
    /// </summary>
    long TotalDiskSpace { get; }

    /// <summary>
    /// Gets the free disk space (bytes).
    /// </summary>
    long FreeDiskSpace { get; }

    /// <summary>
    /// Gets the machine unique id.
    /// </summary>
    string MachineId { get; }

    /// <summary>
    /// Gets the video controller name.
    /// </summary>
    string VideoControllerName { get; }

    /// <summary>
    /// Gets the video driver version.
    /// </summary>
    string VideoDriverVersion { get; }

    /// <summary>
    /// Gets the video driver date.
    /// </summary>
    string VideoDriverDate { get; }

    /// <summary>
    /// Gets the GDI handles count of the process.
    /// </summary>
    /// <param name="processId">The process id.</param>
    /// <returns>Returns the count of GDI handles.</returns>
    int GetProcessGdiHandlesCount(int processId);
}
