/*
 * Extension helpers serialize coding objects to JSON text. An ICoding writes itself into a Node
 * named "root", an ICodingJsonHash writes into a fresh JsonHash, and each container then renders
 * the string. ToJsonHash returns the filled Hash instead of text.
 */
using UnityEngine;

public static class JsonUtils {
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

    /// <summary>
    /// A new T read from the hash.
    /// </summary>
    public static T CreateInstance<T>(Hash hash) where T : IDecodingJsonHash, new() {
        var result = new T();
        result.Decode(hash);
        return result;
    }

    public static Hash ToJsonHash(this ICodingJsonHash codingJsonHash) {
        var hash = new Hash();
        codingJsonHash.Encode(hash);
        return hash;
    }
}
