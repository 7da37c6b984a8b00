// Stand-in for DevExpress' delayed execution helper: runs an action on the element's dispatcher after a delay.
using System;
using System.Windows;
using System.Windows.Threading;

namespace DevExpress.Data
{
    public static class DispatcherExtensions
    {
        public static void DelayedExecute(this DispatcherObject owner, int milliseconds, Action action)
        {
            var timer = new DispatcherTimer(TimeSpan.FromMilliseconds(milliseconds), DispatcherPriority.Normal, (s, e) =>
            {
                ((DispatcherTimer)s).Stop();
                action();
            }, owner.Dispatcher);
            timer.Start();
        }
    }
}
