/*
 * Describes a document by its unique id, name and kind, together with its owning project.
 */
namespace Melnotro.Comments.Contracts
{
    public interface IDocumentInfo
    {
        string DocumentUniqueId { get; }

        string DocumentName { get; }

        string DocumentKind { get; }

        IProjectInfo Project { get; }
    }
}
