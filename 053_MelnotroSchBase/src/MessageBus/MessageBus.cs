/*
 * Gives each EventArgs type one shared, in-process publish/subscribe channel with its own handler
 * list. Receivers attach through MessageReceived, which refuses a handler that is already
 * registered. Senders call SendMessage, which runs every handler synchronously on the sender's
 * thread in registration order. An exception from a handler reaches the sender and skips the
 * remaining handlers, and a delivery that takes over 60 ms in total is logged as a warning.
 */
using System;
using System.Diagnostics;
using System.Linq;
using NLog;


namespace Melnotro.Sch.Base.MessageBus
{
    public sealed class MessageBus<T> where T : EventArgs
    {
        private const long MaxTime = 15;
        private const long TotMaxTime = 60;

        private static readonly bool singleInvoke = true; // invoke at once
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Statics are per closed generic type, so MessageBus&lt;ProjectOpened&gt;.Instance and
        /// MessageBus&lt;ProjectClosed&gt;.Instance are unrelated buses with separate handler
        /// lists.
        /// </summary>
        public static MessageBus<T> Instance { get; } = new MessageBus<T>();

        private MessageBus()
        {
        }

        private event EventHandler<T> Handlers;

        public event EventHandler<T> MessageReceived
        {
            add {
                // Delegates compare equal for the same method on the same target, so one object
                // subscribing its handler twice throws, while two objects using the same method
                // are both accepted.
                if (Handlers != null && Handlers.GetInvocationList().Contains(value)) {
                    throw new ArgumentException("Duplicate message receiver registration:" + typeof(T).FullName);
                }
                Handlers += value;
            }
            remove => Handlers -= value;
        }

        public void SendMessage(object sender, T message)
        {
            if (Handlers != null) {
                MessageBus<T>.SendMessage(Handlers, sender, message);
            }
        }

        private static void SendMessage(EventHandler<T> eventHandler, object sender, T message)
        {
            Stopwatch totalsw = Stopwatch.StartNew();
            if (singleInvoke) {
                eventHandler(sender, message);
            }
            else {
                foreach (Delegate handler in eventHandler.GetInvocationList()) {
                    Stopwatch sw2 = Stopwatch.StartNew();
                    handler.DynamicInvoke(sender, message);
                    sw2.Stop();
                    if (sw2.ElapsedMilliseconds > MaxTime) {
                        MessageBus<T>.Logger.Warn(string.Format("Message {0:0} ms -> {1} {2}", sw2.ElapsedMilliseconds, handler.Method, handler.Target));
                    }
                }
            }
            totalsw.Stop();
            // ElapsedMilliseconds counts whole milliseconds, so 60 ms passes silently while 61 ms
            // logs the message type and the number of handlers.
            if (totalsw.ElapsedMilliseconds > TotMaxTime) {
                MessageBus<T>.Logger.Warn(string.Format("Total {0:0} ms -> {1} clients:{2}", totalsw.ElapsedMilliseconds, message.GetType().FullName, eventHandler.GetInvocationList().Length));
            }
        }


        public Delegate[] GetList() => Handlers.GetInvocationList();
    }
}
