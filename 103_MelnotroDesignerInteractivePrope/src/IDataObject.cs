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
    }
}
