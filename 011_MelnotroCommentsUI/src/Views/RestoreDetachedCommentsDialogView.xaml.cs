/*
 * Window that loads its XAML content and keeps, read-only, the identity of the old document it was
 * constructed with.
 */
using System.Windows;
using Melnotro.Comments.Contracts.Model;

namespace Melnotro.Comments.UI.Views
{
    public partial class RestoreDetachedCommentsDialogView : Window
    {
        public RestoreDetachedCommentsDialogView(DocumentIdentity oldDocument)
        {
            this.InitializeComponent();
            this.OldDocument = oldDocument;
        }

        public DocumentIdentity OldDocument { get; }
    }
}
