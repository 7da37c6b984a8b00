/*
 * Immutable pair of a layer group's identity and display name; a default instance has both set to
 * null.
 */
namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls.TreeListViews.Contracts
{
    public struct LayerGroupInfo
    {
        public LayerGroupInfo(string identity, string name)
        {
            Identity = identity;
            Name = name;
        }

        public string Identity { get; }

        public string Name { get; }
    }
}
