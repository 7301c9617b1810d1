using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace TelraTia.JsonUtilities
{
    /// <summary>
    /// JSON reshaping helpers.
    /// </summary>
    public static class JsonConvert
    {
        /// <summary>
        /// Maps every leaf value of the JSON text to its path ("a.b", "list[0].c"), the form that
        /// JObject.SelectToken reads.
        /// </summary>
        public static Dictionary<string, object> FlattenJson(string json)
        {
            return JToken.Parse(json).SelectTokens("$..*").OfType<JValue>().ToDictionary(v => v.Path, v => v.Value);
        }
    }
}
