using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Melnotro.Vcs.Git.UI.ViewModels
{
    /// <summary>What the progress dialog shows: the current step, how far it is, and whether the user cancelled.</summary>
    public class ProgressMonitorViewModel : INotifyPropertyChanged
    {
        private string text;
        private int value;
        private int maximum;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Text { get => text; set => Set(ref text, value); }

        public int Value { get => value; set => Set(ref this.value, value); }

        public int Maximum { get => maximum; set => Set(ref maximum, value); }

        public bool IsCanceled { get; set; }

        /// <summary>Shows a step; false once the user cancelled, which stops the Git operation.</summary>
        public bool Report(string step, int current, int total)
        {
            Text = step;
            Maximum = total;
            Value = current;
            return !IsCanceled;
        }

        private void Set<T>(ref T field, T newValue, [CallerMemberName] string name = null)
        {
            field = newValue;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
