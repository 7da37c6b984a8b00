/*
 * Per-document settings, identified by full path and unique ID, and a collection that looks them
 * up by full path.
 */
using System.Collections.Generic;
using RT_Workspace;

namespace Melnotro.Sch.Data.Project.Interfaces
{
    public interface IDocumentOptions
    {
        bool IsDeviceSheet { get; }
        string DocumentFullPath { get; }
        string DocumentUniqueId { get; }

        bool CompClassAutoEnabled { get; }
        bool CompClassAutoRoomEnabled { get; }
        TDocAutoNetClassScope NetClassAutoScope { get; }
        bool GenerateClassCluster { get; }
    }

    public interface IDocumentsOptions
    {
        IReadOnlyCollection<IDocumentOptions> GetAll();
        bool TryGet( string documentFullPath, out IDocumentOptions? documentOptions );
        /// <summary>
        /// The result is nullable, so callers must handle a path that has no options.
        /// </summary>
        IDocumentOptions? GetOrDefault( string documentFullPath );
        bool Contains( string documentFullPath );
    }
}
