// Stand-in for the GameAnalytics Unity SDK: its settings (custom area, heatmap grid), the names of
// the event fields, and the queue, which prints each item added with its category. Not the SDK's
// code.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GA
{
    public static class SettingsGA
    {
        public static string CustomArea = "";
        public static Vector3 HeatmapGridSize = Vector3.one;
    }
}

public static class GA_ServerFieldTypes
{
    public enum FieldType { EventID, Level, Message, X, Y, Z }

    public static readonly Dictionary<FieldType, string> Fields = new Dictionary<FieldType, string>
    {
        { FieldType.EventID, "event_id" }, { FieldType.Level, "area" }, { FieldType.Message, "message" },
        { FieldType.X, "x" }, { FieldType.Y, "y" }, { FieldType.Z, "z" },
    };
}

public static class GA_Submit
{
    public enum CategoryType { GA_Log }
}

public static class GA_Queue
{
    public static void AddItem(Hashtable item, GA_Submit.CategoryType category, bool stack)
        => Debug.Log($"GA_Queue.AddItem({category}, stack {stack}: {string.Join(", ", item.Keys.Cast<string>().OrderBy(k => k).Select(k => k + "=" + item[k]))})");
}
