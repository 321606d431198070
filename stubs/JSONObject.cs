// Stand-in for the JSONObject asset-store script: the members the game calls, with the JSON work
// done by System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

public class JSONObject
{
    readonly JsonObject node;

    public JSONObject() { node = new JsonObject(); }
    JSONObject(JsonObject node) { this.node = node; }
    public JSONObject(string json, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
    {
        node = JsonNode.Parse(json).AsObject();
    }

    public void AddField(string name, string value) => node[name] = value;
    public void AddField(string name, bool value) => node[name] = value;
    public void AddField(string name, int value) => node[name] = value;
    public void AddField(string name, float value) => node[name] = value;
    public bool HasField(string name) => node.ContainsKey(name);
    public JSONObject GetField(string name) => node[name] is JsonObject field ? new JSONObject(field) : null;

    /// <summary>Each field as text: strings as they are, null as null, anything else as JSON.</summary>
    public Dictionary<string, string> ToDictionary()
        => node.ToDictionary(p => p.Key, p => p.Value == null ? null
            : p.Value.GetValueKind() == JsonValueKind.String ? p.Value.GetValue<string>() : p.Value.ToJsonString());

    public override string ToString() => node.ToJsonString();
}
