/*
 * File checks for the Git provider, plus an empty settings contract and a serializer to and from
 * TData whose types need a public parameterless constructor.
 */
namespace Melnotro.Vcs.Git.Contracts.Interfaces.Services
{
    public interface IFileSystemService
    {
        bool IsFileExists(string path);

        string EnsureEndsWithSlash(string path);
    }

    public interface ISettingsService
    {
    }

    public interface ISerializationService<TData>
    {
        T Deserialize<T>(TData target) where T : class, new();

        TData Serialize<TFrom>(TFrom target) where TFrom : class, new();
    }
}
