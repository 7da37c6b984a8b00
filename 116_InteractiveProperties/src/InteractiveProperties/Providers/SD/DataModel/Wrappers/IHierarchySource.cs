/*
 * Contract for a source whose detail display can be switched on or off.
 */
namespace InteractiveProperties.Providers.SD.DataModel.Wrappers
{
    public interface IHierarchySource
    {
        bool ShowDetail { get; set; }  
    }
}
