// Stand-in for the SelsaRix UI library's SelsaRix.UI.ConfigurationForm: no screen here, so showing it
// reads the properties the part number can come from and keeps the settings as they are.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SelsaRix.ConfigurationStore;
using SelsaRix.ConfigurationStore.Models;

namespace SelsaRix.UI
{
    public class ConfigurationForm<T> where T : ConfigurationModel, new()
    {
        private readonly ConfigurationStore<T> _store;
        private readonly Action<ICollection<string>> _extractProperties;

        public ConfigurationForm(ConfigurationStore<T> store, Action<ICollection<string>> extractProperties, string title)
        {
            _store = store;
            _extractProperties = extractProperties;
        }

        /// <summary>
        /// The properties offered for the part number, read when the form is shown.
        /// </summary>
        public List<string> Properties { get; } = new List<string>();

        public DialogResult ShowDialog()
        {
            _extractProperties(Properties);
            _store.SaveConfiguration(_store.Configuration);
            return DialogResult.OK;
        }
    }
}
