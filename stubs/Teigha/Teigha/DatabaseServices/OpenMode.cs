// Stand-in for the Teigha library's Teigha.DatabaseServices.OpenMode: how an object is opened.
namespace Teigha.DatabaseServices
{
    public enum OpenMode
    {
        ForRead,
        ForWrite
    }
}
