/*
 * Declares loading one sheet's content from a file, given its unique id and an id generator.
 */
using Melnotro.Sch.Core.Interfaces;

namespace Melnotro.Sch.Core.ProjectUtils.DataFile
{
    public interface ISheetContentLoader
    {
        DocumentContent LoadSheet(string deviceFilePath, string deviceUniqueId, IIdGenerator idGenerator);
    }
}
