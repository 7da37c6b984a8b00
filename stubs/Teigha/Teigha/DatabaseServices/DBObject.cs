// Stand-in for the Teigha library's Teigha.DatabaseServices.DBObject: an object of a drawing database.
using System;

namespace Teigha.DatabaseServices
{
    public class DBObject : IDisposable
    {
        public bool IsDisposed { get; private set; }

        public ObjectId ObjectId => new ObjectId(this);

        public void Dispose() => IsDisposed = true;
    }
}
