// Stand-in for the host's Melnotro.Dxp.Classes.Wpf.EntryServerDocument: the document entry that the host initialises and that holds its panels.
using System;
using System.Collections.Generic;
using DXP;
using RT_ClientServerInterface;

namespace Melnotro.Dxp.Classes.Wpf
{
    public abstract class EntryServerDocument : IDisposable
    {
        private readonly List<WpfDocumentView> panels = new List<WpfDocumentView>();

        public IReadOnlyList<WpfDocumentView> Panels => panels;

        /// <summary>The host opens a document with this entry.</summary>
        public void Init(IClient client, IServerDocument document)
        {
            DoInit(client, new ServerDocumentReference(document));
        }

        protected abstract void DoInit(IClient client, ServerDocumentReference documentReference);

        protected void RegisterPanel(WpfDocumentView panel)
        {
            panels.Add(panel);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            foreach (var panel in panels)
                panel.Dispose();
            panels.Clear();
        }
    }
}
