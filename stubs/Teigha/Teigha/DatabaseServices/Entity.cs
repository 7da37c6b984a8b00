// Stand-in for the Teigha library's Teigha.DatabaseServices.Entity: a drawing entity on a layer.
namespace Teigha.DatabaseServices
{
    public class Entity : DBObject
    {
        public string Layer { get; set; } = "0";
    }
}
