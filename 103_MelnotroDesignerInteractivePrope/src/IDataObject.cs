namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// A property provider's editable wrapper around one primitive or process of a document.
    /// </summary>
    public interface IDataObject
    {
        /// <summary>Called before the panel's accumulated changes are written to the object.</summary>
        void BeforeApplyCumulativeChanges();

        /// <summary>Called after the accumulated changes are written, to commit them to the document.</summary>
        void ApplyCumulativeChanges();

        void ExecuteAccumulableCommand(IAccumulableCommandDescriptor commandDescriptor);

        /// <summary>The provider's key for the kind of object wrapped, unique within its domain.</summary>
        int ObjectId { get; }

        DataObjectDomain GetDomain();

        ExternalObjectType GetExternalObjectType();

        DataObjects.PropertiesPanelDisplayMode DisplayMode { get; set; }

        /// <summary>The identity of the document the object was read from.</summary>
        long DocumentHash { get; set; }

        /// <summary>Opens a batch of edits that the object's document applies as one.</summary>
        void BeginGroupUpdate();

        void EndGroupUpdate();

        /// <summary>Suspends the object's notifications while one edit is written.</summary>
        void BeginUpdate();

        void EndUpdate();

        /// <summary>The document's object this data object wraps.</summary>
        object GetSourceObject();

        /// <summary>Runs an edit of the wrapped object inside one transaction.</summary>
        void InvokeDomainMethod(System.Action method);

        /// <summary>Runs an edit of the wrapped object without marking it modified.</summary>
        void InvokeDomainMethod_WithoutModify(System.Action method);
    }
}
