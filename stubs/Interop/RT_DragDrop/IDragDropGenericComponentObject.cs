// Stand-in for the host's interop interface RT_DragDrop.IDragDropGenericComponentObject.
namespace RT_DragDrop
{
    public interface IDragDropGenericComponentObject : IDragDropObject
    {
        bool GetSymbolLoaded();
        void SetSymbolLoaded(bool value);
        bool GetSymbolDrawn();
        void SetSymbolDrawn(bool value);
        string GetParameters();
        string GetVaultGUID();
        string GetSymbolRevisionGUID();
        string GetFootprintRevisionGUID();
        string GetTemplateGUID();
    }
}
