/*
 * Pairs a top and a bottom page layer under a kind name, all fixed by the constructor without null
 * checks; the stack identifier and name stay settable afterwards.
 */
namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Models.PagesAndLayers
{
    public class PageLayerGroup
    {
        public PageLayerGroup(PageLayer top, PageLayer bottom, string pairKindName)
        {
            Top = top;
            Bottom = bottom;
            PairKindName = pairKindName;
        }

        public string StackId { get; set; }

        public string StackName { get; set; }

        public PageLayer Top { get; }

        public PageLayer Bottom { get; }

        public string PairKindName { get; }
    }
}
