// Stand-in for the payment SDK's JSON object, built on System.Text.Json.
using System.Text.Json;

namespace SFJSONObjectExt {

public class SFJSONObject {
    JsonElement root;

    public SFJSONObject(string text) {
        root = JsonDocument.Parse(text).RootElement;
    }

    public object get(string key) {
        JsonElement value;
        if (!root.TryGetProperty(key, out value)) return null;
        return value.ValueKind == JsonValueKind.String ? value.GetString() : (object)value.GetRawText();
    }
}

}
