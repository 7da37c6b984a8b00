// Stand-in for the host's interop interface SCHInterfaces.ISchLib.
namespace SCHInterfaces
{
    public interface ISchLib : ISchDocument
    {
        bool GetState_AlwaysShowCD();
        ISchComponent GetState_CurrentSchComponent();
        string GetState_FolderGUID();
        string GetState_LifeCycleDefinitionGUID();
        string GetState_RevisionNamingSchemeGUID();
        bool GetState_ShowHiddenPins();
        void TransferComponentsPrimitivesBackFromEditor();
        void TransferComponentsPrimitivesToEditor();
        string GetState_ReleaseVaultGUID();
        void SynchronizeLibraryParameters(ISchParameter parameter);
    }
}
