// Stand-in for the SelsaRix UI library's SelsaRix.UI.ProgressDialog: no screen here, so showing it
// raises Shown and waits until the work closes it.
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace SelsaRix.UI
{
    public class ProgressDialog
    {
        private readonly ManualResetEventSlim _closed = new ManualResetEventSlim();

        public BackgroundWorker BackgroundWorker { get; } = new BackgroundWorker();

        public event EventHandler Shown;

        public event EventHandler Canceled;

        public string CaptionText { get; private set; }

        public int Progress { get; private set; }

        public void SetMaxProgressQuantity(int worknUnits)
        {
        }

        public void SetCaptionText(string text)
        {
            CaptionText = text;
        }

        public void SetCurrentProgressValue(int value)
        {
            Progress = value;
        }

        public void ShowCancelButton()
        {
        }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            if (SynchronizationContext.Current == null)
                SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            Shown?.Invoke(this, EventArgs.Empty);
            // This blocks the calling thread until Close, and pumps no messages as a Windows Forms
            // dialog would; if a Shown handler calls Close, it returns at once.
            _closed.Wait();
            return DialogResult.OK;
        }

        public void Close()
        {
            _closed.Set();
        }
    }
}
