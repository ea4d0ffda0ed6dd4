/*
 * Converts an object to JSON text and back with DataContractJsonSerializer over an in-memory
 * stream. Writing uses the object's runtime type, so a null object throws at GetType, and reading
 * uses T.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace ZenvoNor.WebConnector.Utils
{
    internal static class SerializeUtils
    {
        public static string ToJson(object obj)
        {
            var serializer = new DataContractJsonSerializer(obj.GetType());
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, obj);
                // The stream's bytes are decoded as UTF-8, which is the encoding this serializer
                // writes by default.
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            using (var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(json)))
            {
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
            }
        }
    }
}
