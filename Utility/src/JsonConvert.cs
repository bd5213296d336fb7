using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Utility
{
    /// <summary>
    /// JSON over Newtonsoft.Json; a null or empty text deserializes to default.
    /// </summary>
    public static class JsonConvert
    {
        public static T DeserializeObject<T>(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return default(T);
            }
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(value);
        }

        public static T DeserializeAnonymousType<T>(string value, T anonymousTypeObject)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return default(T);
            }
            return Newtonsoft.Json.JsonConvert.DeserializeAnonymousType(value, anonymousTypeObject);
        }

        public static string SerializeObject(object value)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// Dates in the given format; an empty format keeps the default (ISO 8601).
        /// </summary>
        public static string SerializeObject(object value, string dateFormat)
        {
            if (string.IsNullOrEmpty(dateFormat))
            {
                return SerializeObject(value);
            }
            return Newtonsoft.Json.JsonConvert.SerializeObject(value, new IsoDateTimeConverter { DateTimeFormat = dateFormat });
        }
    }
}
