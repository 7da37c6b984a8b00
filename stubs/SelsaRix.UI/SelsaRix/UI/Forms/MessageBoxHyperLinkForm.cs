// Stand-in for the SelsaRix UI library's SelsaRix.UI.Forms.MessageBoxHyperLinkForm: no screen here, so
// showing it clicks the first link that has an address.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SelsaRix.UI.Forms
{
    /// <summary>
    /// Refresh, Close and the constructor arguments do nothing, and ShowDialog returns OK whatever
    /// the OnLinkClicked handler does.
    /// </summary>
    public class MessageBoxHyperLinkForm
    {
        private List<Tuple<string, string>> _links = new List<Tuple<string, string>>();

        public MessageBoxHyperLinkForm(EMessageBoxIcon icon, bool displayOption)
        {
        }

        public delegate void LinkClicked(string name, string id);

        public event LinkClicked OnLinkClicked;

        public event EventHandler Shown;

        public string WindowTitle { get; set; }

        public string MainLabelText { get; set; }

        public bool AllowPropertyCreation { get; set; }

        public void LinkFactory(List<Tuple<string, string>> links)
        {
            _links = links;
        }

        public void Refresh()
        {
        }

        public void Close()
        {
        }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            Shown?.Invoke(this, EventArgs.Empty);
            var link = _links.FirstOrDefault(l => l.Item2 != null);
            if (link != null)
                OnLinkClicked?.Invoke(link.Item1, link.Item2);
            return DialogResult.OK;
        }
    }
}
