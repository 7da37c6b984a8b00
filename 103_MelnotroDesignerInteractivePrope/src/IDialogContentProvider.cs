/*
 * Supplies the size and the minimum size a dialog needs for this content.
 */
namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    public interface IDialogContentProvider
    {
        double DialogWidth { get; }

        double DialogHeight { get; }

        double DialogMinWidth { get; }

        double DialogMinHeight { get; }
    }
}
