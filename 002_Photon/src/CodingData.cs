/*
 * Converts values to and from JSON-friendly forms in a string-keyed dictionary that MiniJSON
 * encodes and decodes. Set stores enums as ints, bytes as Base64, colours as packed ints, vectors
 * as three-float lists, assets by name and nodes as arrays, and the matching TryGet overloads undo
 * those conversions. Scalar reads go through the string overload and then a TryParse, so a stored
 * 12 and a stored "12" both read back as int 12. The Get methods wrap TryGet with a default, and
 * the interfaces let types write themselves into a node or hash.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;

using UnityEngine;
using Vellatix.Json;

public interface ICoding {
    void Encode(Node node);
    void Decode(Node node);

    string name { get; }
}

public interface ICodingJsonHash {
    void Encode(JsonHash jsonHash);
}

public interface IDecodingJsonHash : ICodingJsonHash {
    void Decode(JsonHash jsonHash);
}

public class JsonHash : Dictionary<string, object> {
    public static JsonHash FromString(string str) {
        return MiniJSON.jsonDecode(str) as JsonHash;
    }

    public override string ToString() {
        return MiniJSON.jsonEncode(this);
    }

    public void Set(string key, object value) { this.AddOrSet(key, value); }
    public void Set(string key, Enum value) { this.AddOrSet(key, Convert.ToInt32(value)); }
    public void Set(string key, byte[] bytes) { Set(key, Convert.ToBase64String(bytes)); }
    public void Set(string key, Color color) { Set(key, ConvertUtils.ColorToInt32(color)); }
    public void Set(string key, Vector3 vector3) {
        var list = new List<float> { vector3.x, vector3.y, vector3.z };
        Set(key, list);
    }
    public void Set(string key, Asset asset) { Set(key, asset.name); }
    public void Set(string key, Node node) { Set(key, node.ToArray()); }

    public bool TryGet(string key, out string value, string defaultValue = null) {
        object result;
        // A key holding null counts as missing, so the default is returned with false.
        if (!TryGetValue(key, out result) || result == null) {
            value = defaultValue;
            return false;
        }
        value = Convert.ToString(result);
        return true;
    }

    public bool TryGet(string key, out double value, double defaultValue = 0) {
        string result;
        // Returns false with defaultValue both when the key is missing and when its text doesn't
        // parse, e.g. "abc".
        if(TryGet(key, out result, string.Empty)) {
            if (double.TryParse(result, out value)) return true;
        }
        value = defaultValue;
        return false;
    }

    public bool TryGet(string key, out float value, float defaultValue = 0) {
        string result;
        if(TryGet(key, out result, string.Empty)) {
            if (float.TryParse(result, out value)) return true;
        }
        value = defaultValue;
        return false;
    }

    public bool TryGet(string key, out int value, int defaultValue = 0) {
        string result;
        if (TryGet(key, out result, string.Empty)) {
            if (int.TryParse(result, out value)) return true;
        }
        value = defaultValue;
        return false;
    }

    public bool TryGet(string key, out long value, int defaultValue = 0) {
        string result;
        if (TryGet(key, out result, string.Empty)) {
            if (long.TryParse(result, out value)) return true;
        }
        value = defaultValue;
        return false;
    }

    public bool TryGet(string key, out bool value, bool defaultValue = false) {
        string result;
        if(TryGet(key, out result, string.Empty)) {
            if (bool.TryParse(result, out value)) return true;
        }
        value = defaultValue;
        return false;
    }

    public bool TryGet(string key, out DateTime value, DateTime defaultValue = default (DateTime)) {
        string result;
        if (TryGet(key, out result, string.Empty)) {
            if (DateTime.TryParse(result, out value)) return true;
        }
        value = defaultValue;
        return false;
    }

    public bool TryGet(string key, out byte[] bytes, byte[] defaultValue = null) {
        object result;
        if(!TryGetValue(key, out result)) {
            bytes = defaultValue;
            return false;
        }

        // A value that isn't valid Base64 makes FromBase64String throw instead of returning false.
        bytes = Convert.FromBase64String(Convert.ToString(result));
        return true;
    }

    public bool TryGet(string key, out IList list, IList defaultValue = null) {
        object result;
        if (!TryGetValue(key, out result)) {
            list = defaultValue;
            return false;
        }
        // True only means the key exists: a value that isn't a list gives list null.
        list = result as IList;
        return true;
    }

    public bool TryGet(string key, out string[] list, string[] defaultValue) {
        object result;
        if (!TryGetValue(key, out result)) {
            list = defaultValue;
            return false;
        }
        
        // Every element must be a string, or Cast throws on the first one that isn't.
        list = ((IList)result).Cast<string>().ToArray();
        return true;
    }

    public bool TryGet(string key, out Node node, Node defaultNode = null) {
        IList list;
        if (!TryGet(key, out list)) {
            node = defaultNode;
            return false;
        }

        node = new Node(list);
        return true;
    }

    public bool TryGet(string key, out JsonHash value, JsonHash defaultValue = null) {
        object result;
        if (!TryGetValue(key, out result)) {
            value = defaultValue;
            return false;
        }
        value = result as JsonHash;
        return true;
    }

    public bool TryGet(string key, out Color value, Color defaultValue = default (Color)) {
        int intValue;
        // The colour is read as the int that Set(string, Color) wrote.
        if(!TryGet(key, out intValue, 0)) {
            value = defaultValue;
            return false;
        }
        value = ConvertUtils.Int32ToColor(intValue);
        return true;
    }

    public bool TryGetAsset<T>(string key, out T asset, T defaultValue = null) where T : Asset {
        string name;
        if(!TryGet(key, out name)) {
            asset = defaultValue;
            return false;
        }

        // Returns true once a name is stored, whatever Assets.GetItem returns for it.
        asset = Assets.GetItem<T>(name);
        return true;
    }

    /// <summary>
    /// A catalogue item by its stored name: the newer scripts' name for TryGetAsset.
    /// </summary>
    public bool TryGetDBItem<T>(string key, out T item, T defaultValue = null) where T : Asset {
        return TryGetAsset(key, out item, defaultValue);
    }

    /// <summary>
    /// Returns defaultValue when the key is missing, otherwise whatever the lookup by name gives.
    /// </summary>
    public T GetDBItem<T>(string key, T defaultValue = null) where T : Asset {
        T item;
        TryGetAsset(key, out item, defaultValue);
        return item;
    }

    public bool TryGetCodingNode<T>(string key, out T value, [Optional] T defaultValue) where T : ICoding {
        Node node;
        if(!TryGet(key, out node)) {
            value = defaultValue;
            return false;
        }

        // T must have a public constructor taking a Node, or CreateInstance throws.
        value = (T)Activator.CreateInstance(typeof(T), node);
        return true;
    }

    public bool TryGetObject<T>(string key, out T obj, [Optional] T defaultValue) {
        var hash = GetChild(key);

        if (hash == null) {
            obj = defaultValue;
            return false;
        }

        // Same pattern with a JsonHash: T needs a public constructor taking one.
        obj = (T)Activator.CreateInstance(typeof(T), hash);
        return true;
    }

    public bool GetBool(string key, bool defaultValue = false) {
        bool value;
        // GetBool, GetInt32 and GetDouble ignore TryGet's own default and apply theirs when it
        // returns false.
        return TryGet(key, out value) ? value : defaultValue;
    }

    public int GetInt32(string key, int defaultValue = 0) {
        int value;
        return TryGet(key, out value) ? value : defaultValue;
    }

    public double GetDouble(string key, double defaultValue = 0) {
        double value;
        return TryGet(key, out value) ? value : defaultValue;
    }

    /// <summary>
    /// Reads the [x, y, z] list that Set(string, Vector3) stores.
    /// </summary>
    public Vector3 GetVector3(string key, Vector3 defaultValue) {
        IList list;
        // The list needs at least three items; a shorter one throws on indexing.
        return TryGet(key, out list, null) && list != null ? new Vector3(Convert.ToSingle(list[0]), Convert.ToSingle(list[1]), Convert.ToSingle(list[2])) : defaultValue;
    }

    public string GetString(string key, string defaultValue = "") {
        string value;
        return TryGet(key, out value) ? value : defaultValue;
    }

    public JsonHash GetChild(string key, bool create = false) {
        JsonHash child;
        TryGet(key, out child);
        // With create set, a missing child, or a value that isn't a hash, is replaced by an empty
        // hash stored under key, so later writes to it land in this hash.
        if(child == null && create) {
            child = new JsonHash();
            this[key] = child;
        }
        return child;
    }

    public T GetEnum<T>(string key, [Optional] T defaultValue) {
        int result;
        if (!TryGet(key, out result)) return defaultValue;
        // Unboxing the int to T works when T is an enum whose underlying type is int; any other T
        // throws InvalidCastException.
        return (T)(object)result;
    }

    public IEnumerable<JsonHash> GetChildren(string key) {
        IList list;
        if (TryGet(key, out list)) {
            // Items are yielded lazily: a missing key yields nothing, and an element that isn't a
            // hash throws only when it is reached.
            foreach (var hash in list.Cast<JsonHash>()) yield return hash;
        }
    }

    public Node GetNode(string key) {
        Node node;
        TryGet(key, out node);
        return node;
    }

    public IList GetList(string key, bool create = false) {
        IList list;
        TryGet(key, out list);
        if(list == null && create) {
            // As in GetChild, create stores the new list under key so callers can add to it in
            // place.
            list = new List<object>(4);
            this[key] = list;
        }
        return list;
    }

    public IList<T> GetList<T>(string key) {
        var items = new List<T>();
        // GetList returns null for a missing key, which this loop dereferences, so the key must
        // exist; each element builds a T through its JsonHash constructor.
        foreach (var hash in GetList(key).Cast<JsonHash>()) {
            items.Add((T)Activator.CreateInstance(typeof(T), hash));
        }
        return items;
    }

    public T GetObject<T>(string key) {
        return (T)Activator.CreateInstance(typeof(T), GetChild(key));
    }

    public T GetCodingNode<T>(string key) where T:ICoding {
        T value;
        // Decoding goes through the Node's Decode(out T), applied to the node stored under key.
        GetNode(key).Decode(out value);
        return value;
    }
}
