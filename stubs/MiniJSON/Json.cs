// Stand-in for MiniJSON: Deserialize hands on to Newtonsoft.Json, giving objects as
// Dictionary<string, object>, arrays as List<object> and scalars as the text has them.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            try { return Convert(JToken.Parse(json)); }
            catch (Newtonsoft.Json.JsonReaderException) { return null; }
        }

        static object Convert(JToken token)
        {
            switch (token)
            {
                case JObject o: return o.Properties().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JArray a: return a.Select(Convert).ToList();
                case JValue v: return v.Value is long || v.Value is double || v.Value is string || v.Value is bool ? v.Value : v.Value?.ToString();
                default: return null;
            }
        }
    }
}
