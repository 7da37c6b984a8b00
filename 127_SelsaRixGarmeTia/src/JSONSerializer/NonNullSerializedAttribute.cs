/*
 * Marker attribute with no members, allowed once on a field or property.
 */
using System;
using System.Web.Script.Serialization;

namespace SelsaRix.GarmeTia.JSONSerializer
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class NonNullSerializedAttribute : Attribute
    {
    }
}
