// Stand-in for LitJson (not the real LitJson): read-only JSON over System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LitJson
{
    /// <summary>
    /// This JsonData offers only Keys, whereas LitJson's JsonData also indexes, converts and writes
    /// values.
    /// </summary>
    public class JsonData
    {
        private readonly JsonElement element;

        internal JsonData(JsonElement element)
        {
            this.element = element;
        }

        public ICollection<string> Keys
        {
            get { return element.EnumerateObject().Select(p => p.Name).ToList(); }
        }
    }

    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            return new JsonData(JsonDocument.Parse(json).RootElement.Clone());
        }
    }
}
