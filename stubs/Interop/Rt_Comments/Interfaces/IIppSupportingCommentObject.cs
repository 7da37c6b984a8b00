// Stand-in for the host's interop interface Rt_Comments.Interfaces.IIppSupportingCommentObject.
namespace Rt_Comments.Interfaces
{
    public interface IIppSupportingCommentObject
    {
        object GetDataObject();
    }
}
