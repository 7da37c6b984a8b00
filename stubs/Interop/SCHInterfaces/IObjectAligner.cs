// Stand-in for the host's interop interface SCHInterfaces.IObjectAligner: the aligner of a document's selected objects.
namespace SCHInterfaces
{
    public interface IObjectAligner
    {
        void AlignTop();
        void AlignBottom();
        void AlignLeft();
        void AlignRight();
        void AlignCenterHorizontal();
        void AlignCenterVertical();
        void AlignSpaceEquallyHorizontal();
        void AlignSpaceEquallyVertical();
        void AlignObjects();
        void AlignObjectsOnGrid();
    }
}
