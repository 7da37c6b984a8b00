// Stand-in for the host SDK's DXP.ServerDocumentReference: a document a panel follows without keeping it open.
using System;
using RT_ClientServerInterface;

namespace DXP
{
    public class ServerDocumentReference
    {
        private readonly WeakReference document;

        public ServerDocumentReference(IServerDocument argDocument)
        {
            document = new WeakReference(argDocument);
        }

        public bool IsAlive => document.IsAlive;

        public IServerDocument Document => document.Target as IServerDocument;
    }
}
