/*
 * Wraps JavaScriptSerializer with the length limit raised to Int32.MaxValue. Serialize registers
 * the NonNullSerializedConverter and passes any error back to the caller. Deserialize uses no
 * converter.
 */
using System;
using System.Runtime.Serialization.Json;
using System.Web;
using System.Web.Script.Serialization;
using System.Xml.Serialization;

namespace SelsaRix.GarmeTia
{
    public class JSONSerializaer
    {

        public static string Serialize(object obj)
        {
            try
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer() { MaxJsonLength = Int32.MaxValue };
                serializer.RegisterConverters(new JavaScriptConverter[] { new JSONSerializer.NonNullSerializedConverter() });
                return serializer.Serialize(obj);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public static T Deserialize<T>(string input)
        {
            try
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer() { MaxJsonLength = Int32.MaxValue };
                return serializer.Deserialize<T>(input);
            }
            catch (Exception ex)
            {
                // Any parse failure, such as malformed JSON, yields null for reference types and
                // the zero value for value types, so callers cannot tell it from a JSON null.
                return default(T);
            }
        }
    }
}
