// Stand-in for the library migrator's contract LibraryMigrator.Contracts.Utils: shared helpers and switches of the migrator.
using System;
using System.Collections.Generic;
using LibraryMigrator.Contracts.Interfaces;
using Rt_EDesignData;

namespace LibraryMigrator.Contracts
{
    public static class Utils
    {
        private const string ComponentTypeParameterName = "ComponentType";

        /// <summary>The migrator's switch for migrating models without components; off unless the host turns it on.</summary>
        public static bool ModelsOnlyMigration { get; set; }

        /// <summary>The migrator's switch for releasing components whose models are missing; off unless the host turns it on.</summary>
        public static bool ReleaseComponentsWithoutModels { get; set; }

        /// <summary>Names compare without regard to case, as the server treats them.</summary>
        public static bool IsSameText(this string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>A parameter that links a component to its source, which a part choice may not use.</summary>
        public static bool IsComponentLinkParameter(this string parameterName)
        {
            return parameterName.StartsWith("ComponentLink", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsComponentTypeParameter(string parameterName)
        {
            return IsSameText(parameterName, ComponentTypeParameterName);
        }

        public static ParameterTypeInfo GetDefaultParameterTypeInfo()
        {
            return new ParameterTypeInfo("Text");
        }

        /// <summary>The parameter types a mapping may take; a server with extended types also takes numbers with units.</summary>
        public static List<string> GetParameterTypeNameList(bool extendedTypes)
        {
            var names = new List<string> { GetDefaultParameterTypeInfo().Name, "Number", "Boolean" };
            if (extendedTypes)
            {
                names.Add("Unit");
            }
            return names;
        }

        /// <summary>The host's server chooser is not here, so no component type is chosen.</summary>
        public static bool ChooseComponentTypeFromServer(IMigrationDirectoryService directoryService, out ValueSettingsString componentType)
        {
            componentType = null;
            return false;
        }

        /// <summary>The host's server chooser is not here, so no component template is chosen.</summary>
        public static bool ChooseComponentTemplateFromServer(IMigrationDirectoryService directoryService, out ValueSettingsComponentTemplate componentTemplate, out bool isAddedToCache)
        {
            componentTemplate = null;
            isAddedToCache = false;
            return false;
        }

        public static IEDesignData GetEDesignDataServer()
        {
            return Interop.HostObject.Create<IEDesignData>();
        }
    }
}
