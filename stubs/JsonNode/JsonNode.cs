// Stand-in for the JsonNode JSON helper class (library stand-in over MiniJSON / System.Text.Json, see README).
using System.Collections;
using System.Collections.Generic;

/// <summary>A node of a parsed JSON tree. The value is MiniJSON's plain object (Dictionary&lt;string, object&gt;,
/// List&lt;object&gt;, long, double, string, bool or null); a missing key or index gives a node of null.</summary>
public class JsonNode : IEnumerable<JsonNode>
{
    readonly object Value;

    JsonNode(object value) { Value = value; }

    public static JsonNode Parse(string json) { return new JsonNode(MiniJSON.Json.Deserialize(json)); }

    public JsonNode this[string key]
    {
        get
        {
            object child = null;
            var dict = Value as Dictionary<string, object>;
            if (dict != null) dict.TryGetValue(key, out child);
            return new JsonNode(child);
        }
    }

    public JsonNode this[int index]
    {
        get
        {
            var list = Value as List<object>;
            return new JsonNode(list != null && index >= 0 && index < list.Count ? list[index] : null);
        }
    }

    /// <summary>Elements of an array or members of an object; 0 for any other value.</summary>
    public int Count
    {
        get
        {
            var list = Value as List<object>;
            if (list != null) return list.Count;
            var dict = Value as Dictionary<string, object>;
            return dict != null ? dict.Count : 0;
        }
    }

    /// <summary>The value as T, by a plain cast: numbers are long or double, so Get&lt;int&gt;() of a number
    /// and Get&lt;long&gt;() of a missing value throw, while Get&lt;string&gt;() of a missing value is null.</summary>
    public T Get<T>() { return (T)Value; }

    /// <summary>The elements of an array, or the values of an object's members in order.</summary>
    public IEnumerator<JsonNode> GetEnumerator()
    {
        var list = Value as List<object>;
        if (list != null)
        {
            foreach (var item in list) yield return new JsonNode(item);
            yield break;
        }
        var dict = Value as Dictionary<string, object>;
        if (dict != null)
        {
            foreach (var item in dict.Values) yield return new JsonNode(item);
        }
    }

    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}
