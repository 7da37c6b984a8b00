/*
 * Finds the wrapped class name for an entity's runtime type from its WrapperAttribute and caches
 * it per type.
 */
using Melnotro.Dxf.EntityWrappers;
using System;
using System.Collections.Generic;
using System.Linq;
using RT_ExpImpDxf;
using Teigha.DatabaseServices;
using Teigha.Runtime;

namespace Melnotro.Dxf.Tools
{
    /// <summary>
    /// Extracts type info from Wrapper attribute.
    /// </summary>
    public static class WrapperAttributeReader
    {
        static readonly Dictionary<Type, string> types = new Dictionary<Type, string>();

        public static string GetEntityName(Entity entity) => AddAndGetEntityName(entity.GetType());

        /// <summary>
        /// The attribute lookup includes inherited attributes and runs once per type. A type
        /// without the attribute is stored as an empty string, so later calls return it without
        /// reflection.
        /// </summary>
        static string AddAndGetEntityName(Type entityType)
        {
            if (!types.ContainsKey(entityType))
            {
                WrapperAttribute att = entityType.GetCustomAttributes(typeof(WrapperAttribute), true).FirstOrDefault() as WrapperAttribute;
                types.Add(entityType, att?.WrappedClass ?? string.Empty);
            }

            return types[entityType];
        }
    }
}
