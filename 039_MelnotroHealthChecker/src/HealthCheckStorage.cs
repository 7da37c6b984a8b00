/*
 * Keeps an enabled flag for each health check, keyed by the check id cast to byte, and converts
 * the flags to and from a JSON string. The constructor enables every THealthCheckId value, so a
 * new instance reports all checks as on. Deserialize then replaces the whole dictionary with the
 * saved flags.
 */
namespace Melnotro.HealthChecker
{
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using RT_PCB;

    public class HealthCheckStorage : IPCB_HealthChecksStorage
    {
        public HealthCheckStorage()
        {
            foreach (var id in System.Enum.GetValues(typeof(THealthCheckId)))
                SetHealthCheckEnabled((THealthCheckId)id, defaultCheckState);
        }

        public void SetHealthCheckEnabled(THealthCheckId id, bool enabled)
        {
            healthCheckRuleEnabled[(byte)id] = enabled;
        }

        /// <summary>
        /// An id missing from the dictionary, as can happen after Deserialize loads fewer entries,
        /// is stored as enabled and reported as enabled.
        /// </summary>
        public bool GetHealthCheckEnabled(THealthCheckId id)
        {
            bool enabled = defaultCheckState;
            if (!healthCheckRuleEnabled.TryGetValue((byte)id, out enabled))
            {
                enabled = defaultCheckState;
                healthCheckRuleEnabled.Add((byte)id, enabled);
            }

            return enabled;
        }

        /// <summary>
        /// The flags are serialized to a JSON string first, and that string is stored under
        /// healthCheckRuleEnabledStr in an outer object. The result therefore holds JSON inside a
        /// string value, and Deserialize undoes the two layers in reverse order.
        /// </summary>
        public string Serialize()
        {
            var serializationContainer = new Dictionary<string, string>
            {
                { healthCheckRuleEnabledStr, JsonConvert.SerializeObject(healthCheckRuleEnabled) }
            };
            return JsonConvert.SerializeObject(serializationContainer);
        }

        /// <summary>
        /// Null or empty input, or input without that key, leaves the current flags unchanged.
        /// </summary>
        public void Deserialize(string serializedStr)
        {
            if (string.IsNullOrEmpty(serializedStr))
                return;

            var deserializationContainer = JsonConvert.DeserializeObject<Dictionary<string, string>>(serializedStr);

            if (deserializationContainer.ContainsKey(healthCheckRuleEnabledStr))
                healthCheckRuleEnabled = JsonConvert.DeserializeObject<Dictionary<byte, bool>>(deserializationContainer[healthCheckRuleEnabledStr]);
        }


        /// <summary>
        /// True when every stored flag equals the default; an empty dictionary also counts as
        /// default.
        /// </summary>
        public bool IsDefault()
        {
            foreach (var key in healthCheckRuleEnabled.Keys)
                if (GetHealthCheckEnabled((THealthCheckId)key) != defaultCheckState)
                    return false;

            return true;
        }

        static private bool defaultCheckState = true;
        static private string healthCheckRuleEnabledStr = "healthCheckRuleEnabledDict";
        private Dictionary<byte, bool> healthCheckRuleEnabled = new Dictionary<byte, bool>();
    }
}
