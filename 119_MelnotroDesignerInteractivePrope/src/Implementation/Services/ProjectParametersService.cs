/*
 * Caches project, managed and variant parameters per project, keyed by the document's file name.
 * Each On… handler resolves the project from the workspace by that path, rebuilds one part of that
 * path's ProjectParametersInfo and creates the entry if needed. The getters only read this cache,
 * so they return null until a handler has run for the path.
 */
using System.Diagnostics.CodeAnalysis;
using Melnotro.Designer.InteractiveProperties.Contracts.Services;
using Melnotro.Edp.Classes.Utils;
using RT_ClientServerInterface;
using RT_Workspace;

namespace Melnotro.Designer.InteractiveProperties.Server.Implementation.Services;

/// <summary>
/// This service is a convenient wrapper around project parameters interfaces. Stores received data in cache.
/// </summary>
// ReSharper disable once ClassNeverInstantiated.Global
[ExcludeFromCodeCoverage]
internal class ProjectParametersService : IProjectParametersService
{
    /// <summary>
    /// Project parameters for different projects. Key is a project path.
    /// </summary>
    private readonly Dictionary<string, ProjectParametersInfo> projectParametersInfo = new();

    /// <inheritdoc />
    public IReadOnlyDictionary<string, string>? GetProjectParameters(string projectPath)
    {
        // An unknown path leaves parametersInfo null, so the caller gets null rather than an empty
        // dictionary.
        projectParametersInfo.TryGetValue(projectPath, out var parametersInfo);
        return parametersInfo?.ProjectParameters;
    }

    /// <inheritdoc />
    public IReadOnlyDictionary<string, string>? GetManagedParameters(string projectPath)
    {
        projectParametersInfo.TryGetValue(projectPath, out var parametersInfo);
        return parametersInfo?.ManagedParameters;
    }

    /// <inheritdoc />
    public IReadOnlyDictionary<string, string>? GetVariantParameters(string projectPath, string variantId)
    {
        // Returns null both when the project is not cached and when the variant id is absent.
        if (projectParametersInfo.TryGetValue(projectPath, out var projectParams) &&
            projectParams.VariantParameters.TryGetValue(variantId, out var variantParams))
        {
            return variantParams;
        }

        return null;
    }

    public void OnDocumentProjectChanged(IServerDocument document)
    {
        var path = document.GetFileName();
        // If the path does not resolve to an IProject, nothing changes and earlier cached values
        // stay.
        if (DXP.GlobalVars.Client.GetDXPWorkspace().DM_GetProjectFromPath(path) is IProject project)
        {
            var paramCollection = new Dictionary<string, string>();
            
            for (int i = 0; i < project.DM_ParameterCount(); i++)
            {
                var param = project.DM_Parameters(i);
                // Declared with using var, so the releaser is disposed at the end of each
                // iteration, before the next parameter is fetched.
                using var comReleaser = new ComObjectReleaser(param, project);
                
                var name = param.DM_Name();
                var value = param.DM_Value();

                // Null or empty names are skipped. A duplicate name overwrites the earlier one, so
                // the last value wins.
                if (!string.IsNullOrEmpty(name))
                {
                    paramCollection[name] = value;
                }
            }

            // A new entry starts with default empty dictionaries for the other two parameter sets.
            if (!projectParametersInfo.TryGetValue(path, out var parametersInfo))
            {
                projectParametersInfo.Add(path, parametersInfo = new ProjectParametersInfo());
            }

            // The whole set is replaced, so parameters removed from the project disappear from the
            // cache.
            parametersInfo.ProjectParameters = paramCollection;
        }
    }

    public void OnManagedParametersChanged(IServerDocument document)
    {
        var path = document.GetFileName();
        if (DXP.GlobalVars.Client.GetDXPWorkspace().DM_GetProjectFromPath(path) is IProject project)
        {
            var paramCollection = new Dictionary<string, string>();
            
            for (int i = 0; i < project.DM_ManagedParameterCount(); i++)
            {
                var param = project.DM_ManagedParameters(i);
                using var comReleaser = new ComObjectReleaser(param, project);
                
                var name = param.DM_Name();
                var value = param.DM_Value();

                if (!string.IsNullOrEmpty(name))
                {
                    paramCollection[name] = value;
                }
            }

            if (!projectParametersInfo.TryGetValue(path, out var parametersInfo))
            {
                projectParametersInfo.Add(path, parametersInfo = new ProjectParametersInfo());
            }

            // Replaces only the managed set; project and variant parameters for this path are left
            // as they were.
            parametersInfo.ManagedParameters = paramCollection;
        }
    }

    public void OnDocumentVariantChanged(IServerDocument document)
    {
        var path = document.GetFileName();
        if (DXP.GlobalVars.Client.GetDXPWorkspace().DM_GetProjectFromPath(path) is IProject project)
        {
            var variantManager = project.DM_VariantManager();

            // The count is read once before looping, not on every iteration.
            for (int i = 0, variantCount = variantManager.DM_VariantCount(); i < variantCount; i++)
            {
                var paramCollection = new Dictionary<string, string>();
                var variant = variantManager.DM_Variant(i);

                for (int j = 0, parameterCount = variant.DM_ParameterCount(); j < parameterCount; j++)
                {
                    var param = variant.DM_Parameters(j);

                    var name = param.DM_Name();
                    var value = param.DM_Value();

                    if (!string.IsNullOrEmpty(name))
                    {
                        paramCollection[name] = value;
                    }
                }

                // The entry is created on the first variant only; a project with zero variants
                // adds no entry.
                if (!projectParametersInfo.TryGetValue(path, out var parametersInfo))
                {
                    projectParametersInfo.Add(path, parametersInfo = new ProjectParametersInfo());
                }

                // Variants are added or overwritten by unique id. The dictionary is not cleared,
                // so ids of variants no longer in the project keep their old entries.
                parametersInfo.VariantParameters[variant.DM_UniqueId()] = paramCollection;
            }
        }
    }
}
