// Stand-in for SimpleJSON's JSONArray: a JSON array node; items by index, Count, foreach.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONArray : JSONNode
    {
        internal JSONArray(JsonElement element) : base(element)
        {
        }
    }
}
