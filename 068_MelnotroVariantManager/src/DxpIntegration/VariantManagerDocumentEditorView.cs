using Melnotro.VariantManager.Contracts.Messages;

namespace Melnotro.VariantManager.DxpIntegration
{
    internal partial class VariantManagerDocumentEditorView
    {
        /// <summary>
        /// Shows the document's view in the form and follows its data changes with the modified
        /// flag of the owner document.
        /// </summary>
        private void AttachVariantManagerDocument()
        {
            if (this.isAttached)
            {
                return;
            }

            this.messenger = (this.OwnerDocument as VariantManagerServerDocument)?.Messenger;
            this.messenger?.Register<DocumentDataChangedMessage>(this, SetDocumentModified);
            this.EditorForm.WpfHost.Child = CreateView();
            this.isAttached = true;
        }
    }
}
