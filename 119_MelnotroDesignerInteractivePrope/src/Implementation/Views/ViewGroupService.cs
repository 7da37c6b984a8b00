/*
 * Keeps the expanded state of named property groups per primitive class. The state is cached in
 * memory and persisted through the settings service as a JSON list per class. A lookup returns the
 * cached definition, or loads it from that list or creates it, then caches it and listens for its
 * changes. Any change to a cached definition rewrites the whole stored list for that class.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using System.Collections.Generic;

using System.ComponentModel;
using System.IO;
using System.Linq;

using System.Runtime.Serialization.Json;

namespace Melnotro.Designer.InteractiveProperties.Server.Implementation.Views
{
    internal class ViewGroupService : IViewGroupService
    {
        private const string SettingsGroupParameterName = "GroupState";

        private readonly ISettingsService settingsService;

        /// <summary>
        /// Keyed by class and group name joined with an underscore; for example, class "Pin" and
        /// group "General" give "Pin_General".
        /// </summary>
        private readonly Dictionary<string, StateGroupDefinition> groups =
          new Dictionary<string, StateGroupDefinition>();

        public ViewGroupService(ISettingsService settingsService)
        {
            this.settingsService = settingsService;
        }


        private void StateGroupDefinitionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SaveSate(sender as StateGroupDefinition);
        }


        /// <summary>
        /// A null definition is ignored.
        /// </summary>
        public void SaveSate(StateGroupDefinition groupDefinition)
        {
            if (groupDefinition == null)
            {
                return;
            }

            // The written list holds only the definitions cached here for that class. It replaces
            // whatever was stored under the class's section.
            var primitiveGroups = groups.Values.Where(g => string.Equals(g.PrimitiveClass, groupDefinition.PrimitiveClass)).ToList();

            foreach (var item in primitiveGroups)
            {
                // Once saved, every group of the class counts as no longer new.
                item.IsNew = false;
            }

            var serializer = new DataContractJsonSerializer(typeof(List<StateGroupDefinition>));

            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, primitiveGroups);
                // The stream is rewound so that the JSON just written is read back from the start
                // as text.
                ms.Position = 0;
                var saveData = new StreamReader(ms).ReadToEnd();

                settingsService.WriteSection(groupDefinition.PrimitiveClass, SettingsGroupParameterName, saveData);
            }
        }

        public StateGroupDefinition GetOrAddStateGroupDefinitionByName(string primitiveClass, string groupName,
          bool isCollapsedByDefault = false)
        {
            // A null or empty group name yields null and nothing is cached.
            if (string.IsNullOrEmpty(groupName))
            {
                return null;
            }

            var key = primitiveClass + "_" + groupName;

            // Cache hits return early, so each definition is subscribed to exactly once.
            if (groups.TryGetValue(key, out var result))
            {
                return result;
            }

            // always load
            result = GetOrCreateStateGroupDefinition(primitiveClass, groupName, isCollapsedByDefault);

            groups[key] = result;

            result.PropertyChanged += StateGroupDefinitionPropertyChanged;

            return result;
        }


        private StateGroupDefinition GetOrCreateStateGroupDefinition(string primitiveClass, string groupName,
            bool isCollapsedByDefault)
        {
            StateGroupDefinition groupDefinition = null;

            // An empty record means nothing is stored for the class, so a fresh definition is
            // created.
            var record = settingsService.ReadSection(primitiveClass, SettingsGroupParameterName);

            if (!string.IsNullOrEmpty(record))
            {
                var serializer = new DataContractJsonSerializer(typeof(List<StateGroupDefinition>));

                using (var ms = new MemoryStream())
                {
                    // The stored text is written into the stream, flushed and rewound before
                    // deserialising.
                    var writer = new StreamWriter(ms);
                    writer.Write(record);
                    writer.Flush();
                    ms.Position = 0;

                    var groupDefinitions = serializer.ReadObject(ms) as List<StateGroupDefinition>;

                    // Stored names match case-insensitively, although the cache key is
                    // case-sensitive.
                    groupDefinition = groupDefinitions
                        ?.FirstOrDefault(g => g.GroupName.Equals(groupName, System.StringComparison.OrdinalIgnoreCase));
                }
            }

            if (groupDefinition != null)
            {
                // The class is set from the argument so that SaveSate groups this definition with
                // the others of that class.
                groupDefinition.PrimitiveClass = primitiveClass;
                return groupDefinition;
            }

            // A new group is expanded unless it is collapsed by default, and stays new until its
            // class is first saved.
            return new StateGroupDefinition
            {
                PrimitiveClass = primitiveClass,
                GroupName = groupName,
                IsExpanded = !isCollapsedByDefault,
                IsNew = true
            };
        }
    }
}
