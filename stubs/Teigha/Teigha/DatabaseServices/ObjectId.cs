// Stand-in for the Teigha library's Teigha.DatabaseServices.ObjectId: the id of a database object, opened with GetObject.
namespace Teigha.DatabaseServices
{
    public struct ObjectId
    {
        private readonly DBObject target;

        public ObjectId(DBObject target)
        {
            this.target = target;
        }

        public DBObject GetObject(OpenMode mode) => target;
    }
}
