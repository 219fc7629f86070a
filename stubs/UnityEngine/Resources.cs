// Stand-in for the Unity engine (UnityEngine): Resources, the game's Resources folder read from
// Engine.resourcesPath. Not Unity's code.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>
        /// A missing art asset comes back as a blank placeholder; a missing prefab or item as null.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(Engine.resourcesPath, path + ".json");
            if (!File.Exists(file))
            {
                return placeholder(path, type);
            }
            throw new NotImplementedException("Resources data: " + file);
        }

        static Object placeholder(string path, Type type)
        {
            Object result = null;
            if (type == typeof(Texture) || type == typeof(Texture2D)) result = new Texture2D(1, 1);
            if (result != null) result.name = Path.GetFileName(path);
            return result;
        }
    }
}
