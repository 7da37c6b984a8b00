/*
 * Caches a value produced by the supplied function and regenerates it whenever the project's
 * version differs from the version recorded at the last generation. The copying constructor
 * carries over another cache's value and version, so the new owner reuses that value until the
 * project changes.
 */
using System;
using NLog;

namespace Melnotro.Sch.Core.Design.Project;

public class ProjectCacheVersionedData<T>
{
    private readonly ProjectData project;
    private readonly Func<T> generateValueFunc;

    private T value;
    private int version;


    public ProjectCacheVersionedData(ProjectData project, Func<T> generateValueFunc)
    {
        this.project = project;
        this.generateValueFunc = generateValueFunc;
        // Starting at -1 makes the first GetValue call regenerate, unless the project version is
        // itself -1.
        version = -1;
    }

    public ProjectCacheVersionedData(ProjectData project, Func<T> generateValueFunc, ProjectCacheVersionedData<T> cache)
    {
        this.project = project;
        this.generateValueFunc = generateValueFunc;
        value = cache.value;
        version = cache.version;
    }

    public T GetValue()
    {
        if (!IsUpToDate())
        {
            value = generateValueFunc();
            version = project.Version;
        }

        return value;
    }

    private bool IsUpToDate() => version == project.Version;

    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
}
