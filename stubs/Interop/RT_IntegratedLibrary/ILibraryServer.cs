// Stand-in for the host's interop interface RT_IntegratedLibrary.ILibraryServer: drag objects for library components.
namespace RT_IntegratedLibrary
{
    public interface ILibraryServer
    {
        object GetDragDropVaultComponent(string vaultGuid, string itemGuid, string itemHrid, string modelGuid, string modelName, string contentTypeGuid, object arg7, object arg8);
        object GetDragDropLibraryComponent(string parameters, string libraryKind);
    }
}
