// Stand-in for DevExpress.Mvvm.Messenger: hands a message to the actions registered for its type.
using System;
using System.Collections.Generic;

namespace DevExpress.Mvvm
{
    public class Messenger
    {
        private readonly Dictionary<Type, List<Delegate>> actions = new Dictionary<Type, List<Delegate>>();

        public static Messenger Default { get; } = new Messenger();

        /// <summary>
        /// Ignores the recipient and holds actions strongly; DevExpress keeps weak references to
        /// recipients.
        /// </summary>
        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            if (!actions.TryGetValue(typeof(TMessage), out var list))
                actions[typeof(TMessage)] = list = new List<Delegate>();
            list.Add(action);
        }

        public void Send<TMessage>(TMessage message)
        {
            if (actions.TryGetValue(typeof(TMessage), out var list))
                foreach (var action in list.ToArray())
                    ((Action<TMessage>)action)(message);
        }
    }
}
