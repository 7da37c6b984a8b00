/*
 * Describes one selectable server: a cloud workspace, an on-premises (AFS) vault or a custom
 * entry. Its Url can change after construction, and its Enabled flag raises OnEnabledChanged so a
 * list can react when a server becomes usable later.
 */
using System;

namespace VaultExplorer.ServerConnection.Datalayer.Data
{
    public enum ServerType
    {
        Cloud,
        Afs,
        Custom
    }

    public class ServerInfo
    {
        bool enabled;

        public ServerInfo(string name, string id, string url, ServerType type, bool enabled = true)
        {
            Name = name;
            Id = id;
            Url = url;
            Type = type;
            Enabled = enabled;
        }

        /// <summary>
        /// Setting the same value raises no event. Any change, in either direction, notifies
        /// subscribers on the thread that made the change.
        /// </summary>
        public bool Enabled
        {
            get => enabled;
            set
            {
                if (enabled == value)
                {
                    return; // Nothing changed
                }
                
                enabled = value;
                
                if (OnEnabledChanged != null)
                {
                    OnEnabledChanged(this, EventArgs.Empty);
                }
            }
        }

        public string Id { get; }

        /// <summary>
        /// Settable so a provider can replace the first URL with a better one once it is known.
        /// </summary>
        public string Url { get; set; }

        public string Name { get; }

        public ServerType Type { get; }

        public event EventHandler OnEnabledChanged;
    }
}
