// Stand-in for SimpleJSON's JSON class: parses text into a JSONNode tree, over System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>
        /// The root node of the text; null when the text does not parse.
        /// </summary>
        public static JSONNode Parse(string text)
        {
            if (text == null)
            {
                return null;
            }
            try
            {
                using (JsonDocument document = JsonDocument.Parse(text))
                {
                    return JSONNode.From(document.RootElement.Clone());
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
