// Stand-in for the Teigha library's Teigha.DatabaseServices.DBObjectCollection: a list of database objects.
using System;
using System.Collections.Generic;

namespace Teigha.DatabaseServices
{
    public class DBObjectCollection : List<DBObject>, IDisposable
    {
        public void Dispose()
        {
        }
    }
}
