/*
 * Delivers messages to actions registered per message type, kept in a list of type, recipient and
 * action behind a lock. Send matches entries by instance-of, so an action registered for a base
 * type or an interface also receives derived messages. Matching actions run in registration order
 * after the lock is released.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Messaging.Interfaces;

namespace Infrastructure.Messaging.Implementation
{
    /// <summary>
    /// Calls, for a sent message, every action registered for the message's type or a base type.
    /// </summary>
    public class Messenger : IMessenger
    {
        /// <summary>
        /// The messenger shared by callers that are not given one.
        /// </summary>
        public static Messenger Default { get; } = new Messenger();

        /// <summary>
        /// Each entry holds the message type, the recipient (used only by Unregister) and the
        /// action, wrapped to take an object.
        /// </summary>
        private readonly List<Tuple<Type, object, Action<object>>> registrations = new List<Tuple<Type, object, Action<object>>>();

        public void Register<TMessage>(object recipient, Action<TMessage> action) where TMessage : IMessage
        {
            lock (registrations)
            {
                // Registering twice adds two entries, so the action runs twice for each message.
                registrations.Add(Tuple.Create(typeof(TMessage), recipient, (Action<object>)(message => action((TMessage)message))));
            }
        }

        public void Unregister<TMessage>(object recipient) where TMessage : IMessage
        {
            lock (registrations)
            {
                // Removes every entry for exactly this type and this recipient object; entries for
                // base or derived types stay.
                registrations.RemoveAll(item => item.Item1 == typeof(TMessage) && ReferenceEquals(item.Item2, recipient));
            }
        }

        public void Send<TMessage>(TMessage message) where TMessage : IMessage
        {
            Tuple<Type, object, Action<object>>[] targets;
            lock (registrations)
            {
                // The matches are copied, so handlers can register, unregister or send without
                // changing the list being walked. A handler that throws stops the ones after it.
                targets = registrations.Where(item => item.Item1.IsInstanceOfType(message)).ToArray();
            }

            foreach (var target in targets)
            {
                target.Item3(message);
            }
        }
    }
}
