using UnityEngine;

public static class JsonUtils {
    /// <summary>
    /// Encodes into a fresh node named "root" before serializing.
    /// </summary>
    public static string GetJson(this ICoding codingNode) {
        var node = new Node("root");
        codingNode.Encode(node);

        return node.ToJson();
    }

    public static string GetJson(this ICodingJsonHash codingJsonHash) {
        var hash = new JsonHash();
        codingJsonHash.Encode(hash);
        return hash.ToString();
    }
}
