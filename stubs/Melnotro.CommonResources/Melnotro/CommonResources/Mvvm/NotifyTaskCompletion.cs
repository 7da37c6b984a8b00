// Stand-in for the host's Melnotro.CommonResources.Mvvm.NotifyTaskCompletion<T>: runs work on a worker thread and announces its result.
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace Melnotro.CommonResources.Mvvm
{
    public class NotifyTaskCompletion<TResult> : INotifyPropertyChanged
    {
        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();

        /// <summary>Result holds the initial value until the work completes; a cancelled or failed work leaves it.</summary>
        public NotifyTaskCompletion(Func<CancellationToken, TResult> work, TResult initialResult = default(TResult))
        {
            Result = initialResult;
            var token = cancellation.Token;
            Task = System.Threading.Tasks.Task.Run(() => work(token), token);
            Task.ContinueWith(t =>
            {
                if (t.Status == TaskStatus.RanToCompletion && !token.IsCancellationRequested)
                {
                    Result = t.Result;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Result)));
                }
            }, TaskScheduler.Default);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Task<TResult> Task { get; }

        public TResult Result { get; private set; }

        public void Cancel() => cancellation.Cancel();
    }
}
