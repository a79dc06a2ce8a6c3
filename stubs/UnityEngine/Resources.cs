// Stand-in for UnityEngine.Resources: the game's data files are read as text from Engine.ResourcesPath;
// a prefab, which is engine data, is a blank placeholder named after the path's last part.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string m_Text;

		public TextAsset() : this("")
		{
		}

		public TextAsset(string text)
		{
			m_Text = text;
		}

		public string text
		{
			get { return m_Text; }
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
		static readonly string[] s_TextExtensions = { ".txt", ".csv", ".xml", ".json", ".bytes" };

		internal static void Reset()
		{
			s_Loaded.Clear();
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type type)
		{
			string key = type.Name + ":" + path;
			if (s_Loaded.TryGetValue(key, out Object loaded))
				return loaded;
			string file = TextFile(path);
			Object asset;
			// A missing asset of a type other than TextAsset or GameObject still gives a blank new
			// instance, where Unity's Load returns null.
			if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
				asset = new TextAsset(File.ReadAllText(file));
			else if (type == typeof(TextAsset))
				return null;
			else if (type.IsAssignableFrom(typeof(GameObject)))
			{
				var go = new GameObject(Path.GetFileName(path), false);
				go.m_IsPlaceholder = true;
				go.IsAsset = true;
				asset = go;
			}
			else
				asset = (Object)Activator.CreateInstance(type);
			asset.name = Path.GetFileName(path);
			s_Loaded[key] = asset;
			return asset;
		}

		static string TextFile(string path)
		{
			foreach (string ext in s_TextExtensions)
			{
				string file = Path.Combine(Engine.ResourcesPath, path + ext);
				if (File.Exists(file))
					return file;
			}
			return null;
		}
	}
}
