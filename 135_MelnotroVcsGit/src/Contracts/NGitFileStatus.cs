using System;

namespace Melnotro.Vcs.Git.Contracts
{
    /// <summary>
    /// A file's Git state: the working tree and index against HEAD, and HEAD against its upstream. The
    /// names the version control panel reads combine those flags.
    /// </summary>
    [Flags]
    public enum NGitFileStatus
    {
        None = 0,
        Committed = 1,
        Added = 2,
        LocalModified = 4,
        Renamed = 8,
        NotTracked = 16,
        Missing = 32,
        Ignored = 64,
        Conflicted = 128,
        ServerNew = 256,
        ServerModified = 512,
        ServerDeleted = 1024,
        WrongFileCase = 2048,
        AuthInvalid = 4096,

        Unknown = NotTracked,
        Modified = LocalModified,
        Staged = Added,
        Partial = Added | LocalModified,
        Removed = ServerDeleted,
        Conflict = Conflicted,
        NeedsUpdate = ServerModified,
        NeedsMerge = LocalModified | ServerModified
    }
}
