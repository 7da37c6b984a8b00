using Melnotro.Comments.Contracts;
using Melnotro.Comments.Helpers;

namespace Melnotro.Comments.ServerModule
{
  /// <summary>
  /// Immutable value object; Equals and GetHashCode let documents be matched across notifications.
  /// </summary>
  public class DocumentInfo : IDocumentInfo
  {
    public DocumentInfo(string documentUniqueId, string documentName, string documentKind, 
        IProjectInfo project)
    {
      DocumentUniqueId = documentUniqueId;
      DocumentName = documentName;
      Project = project;
      DocumentKind = documentKind;
    }

    public string DocumentUniqueId { get; }

    public string DocumentName { get; }

    public string DocumentKind { get; }

    public IProjectInfo Project { get; }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(obj, this))
      {
        return true;
      }

      if (obj == null || !GetType().Equals(obj.GetType()))
      {
        return false;
      }

      var anotherDocument = (DocumentInfo)obj;

      //note!
      //  DocumentUniqueId check is preferrable
      //  DocumentName check is added to resolve cases when we open new document and document id not initialized yet
      //    or documents are unit documents in not managed projects (without unique id)
      //  Project is not checked because unique id is unique
      
      if (string.IsNullOrEmpty(DocumentUniqueId))
      {
        // Without unique ids, two documents are equal only if both lack an id and share a
        // non-empty name, compared with SameText.
        return string.IsNullOrEmpty(anotherDocument.DocumentUniqueId) &&
          !string.IsNullOrEmpty(DocumentName) &&
          anotherDocument.DocumentName.SameText(DocumentName);
      }
      
      //both unique ids exist
      return anotherDocument.DocumentUniqueId.SameText(DocumentUniqueId) &&
        anotherDocument.DocumentName.SameText(DocumentName);
    }
    
    /// <summary>
    /// Hashes exactly the fields Equals compares, so equal instances hash alike in both branches.
    /// </summary>
    public override int GetHashCode()
    {
      if (string.IsNullOrEmpty(DocumentUniqueId))
      {
        return CommonHelper.GetHashCode(DocumentName);
      }

      return CommonHelper.CombineHashCodes(CommonHelper.GetHashCode(DocumentUniqueId), CommonHelper.GetHashCode(DocumentName));
    }
  }
}
