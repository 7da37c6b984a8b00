// Stand-in for the host's interop interface RT_Workspace.IEditComponentVariantDialog.
namespace RT_Workspace
{
    public interface IEditComponentVariantDialog
    {
        bool Run(IComponentLibraryLink argLibraryLink, ref TVariationKind argVariationKind, object argTestSchComp, bool argLibLinkOnly);
    }
}
