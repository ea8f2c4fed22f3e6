// Stand-in for Unity's Resources, TextAsset and ScriptableObject (the engine is absent here): assets, views and scenes are JSON files
// under Resources/ (README.md, "Layout"), read into objects the way the engine would; Instantiate copies an object tree.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{

	public class ScriptableObject : Object { }

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] data) { this.data = data; }
		public string text { get { return Encoding.UTF8.GetString(data); } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>Where the Resources/ folder is: beside the program, or GAME_RESOURCES_PATH.</summary>
		internal static string Root
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_RESOURCES_PATH");
				return string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "Resources") : path;
			}
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (!loaded.TryGetValue(path, out Object asset))
			{
				asset = Read(path);
				if (asset == null) return null;
				loaded[path] = asset;
			}
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		static Object Read(string path)
		{
			string file = Path.Combine(Root, path + ".json");
			// A .json file here becomes a prefab or a ScriptableObject, never a TextAsset, whereas
			// Unity loads a .json file in Resources as a TextAsset; only .csv, .txt and .bytes
			// files become TextAssets in this stub, while Unity also takes extensions such as
			// .xml, .html and .yaml.
			if (File.Exists(file))
			{
				using (JsonDocument doc = SceneLoader.Parse(file))
				{
					JsonElement json = doc.RootElement;
					if (json.TryGetProperty("components", out _) || json.TryGetProperty("children", out _)) return SceneLoader.LoadPrefab(json, path);
					string typeName = json.TryGetProperty("$type", out JsonElement t) ? t.GetString() : Path.GetFileName(path);
					Type type = Serializer.FindType(typeName);
					if (type == null) throw new FormatException(file + ": no type " + typeName);
					var so = (Object)Activator.CreateInstance(type, true);
					so.name = Path.GetFileName(path);
					Serializer.Populate(so, json, (reference, expected) => SceneLoader.Resolve(reference, expected, null));
					Serializer.FillDefaults(so);
					Runtime.Call(so, "Awake");
					Runtime.Call(so, "OnEnable");
					return so;
				}
			}
			foreach (string ext in new[] { ".csv", ".txt", ".bytes" })
			{
				file = Path.Combine(Root, path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}

		internal static void Reset() { loaded.Clear(); }
	}

	internal static class SceneLoader
	{
		internal static JsonDocument Parse(string file)
		{
			return JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
		}

		/// <summary>Builds Resources/Scenes/NAME.json (one tree, or an array of trees) into the live scene and wakes it.</summary>
		internal static void LoadScene(string name)
		{
			string file = Path.Combine(Resources.Root, "Scenes", name + ".json");
			if (!File.Exists(file)) { Debug.LogError("Level '" + name + "' couldn't be loaded: no " + file); return; }
			var roots = new List<GameObject>();
			using (JsonDocument doc = Parse(file))
			{
				Runtime.loading++;
				try
				{
					var trees = new List<JsonElement>();
					if (doc.RootElement.ValueKind == JsonValueKind.Array) trees.AddRange(doc.RootElement.EnumerateArray()); else trees.Add(doc.RootElement);
					foreach (JsonElement tree in trees) roots.Add(Build(tree, null));
					for (int i = 0; i < trees.Count; i++) Fill(trees[i], roots[i], roots);
				}
				finally { Runtime.loading--; }
			}
			foreach (GameObject root in roots) Runtime.Activate(root);
		}

		internal static GameObject LoadPrefab(JsonElement json, string path)
		{
			GameObject root;
			Runtime.creatingAsset = true;
			Runtime.loading++;
			try
			{
				root = Build(json, null);
				Runtime.MarkAsset(root);
				Fill(json, root, new List<GameObject> { root });
			}
			finally { Runtime.loading--; Runtime.creatingAsset = false; }
			return root;
		}

		static GameObject Build(JsonElement json, Transform parent)
		{
			var go = new GameObject(json.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject");
			if (parent != null) go.transform.SetParent(parent, false);
			if (json.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.GetInt32();
			if (json.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
			if (json.TryGetProperty("active", out JsonElement active) && !active.GetBoolean()) go.SetActive(false);
			foreach (var c in Components(json))
			{
				Type type = Serializer.FindType(c.Key);
				if (type == null) throw new FormatException("No component type " + c.Key);
				if (type != typeof(Transform)) go.AddComponent(type);
			}
			if (json.TryGetProperty("children", out JsonElement children))
				foreach (JsonElement child in children.EnumerateArray()) Build(child, go.transform);
			return go;
		}

		static IEnumerable<KeyValuePair<string, JsonElement>> Components(JsonElement json)
		{
			if (!json.TryGetProperty("components", out JsonElement components)) yield break;
			if (components.ValueKind == JsonValueKind.Array)
				foreach (JsonElement c in components.EnumerateArray()) yield return new KeyValuePair<string, JsonElement>(c.GetProperty("$type").GetString(), c);
			else
				foreach (JsonProperty p in components.EnumerateObject()) yield return new KeyValuePair<string, JsonElement>(p.Name, p.Value);
		}

		static void Fill(JsonElement json, GameObject go, List<GameObject> fileRoots)
		{
			var used = new Dictionary<Type, int>();
			foreach (var c in Components(json))
			{
				Type type = Serializer.FindType(c.Key);
				used.TryGetValue(type, out int index);
				used[type] = index + 1;
				Component component = Array.FindAll(go.components.ToArray(), x => x.GetType() == type)[index];
				Serializer.Populate(component, c.Value, (reference, expected) => Resolve(reference, expected, fileRoots, go.transform.root));
				Serializer.FillDefaults(component);
			}
			if (json.TryGetProperty("children", out JsonElement children))
			{
				int i = 0;
				foreach (JsonElement child in children.EnumerateArray()) Fill(child, go.transform.GetChild(i++).gameObject, fileRoots);
			}
		}

		/// <summary>A reference in a file: a path in the same file ("Panel/Button", "." for the root, ":Type" for a component), else a Resources path.</summary>
		internal static Object Resolve(string reference, Type expected, List<GameObject> fileRoots, Transform root = null)
		{
			if (string.IsNullOrEmpty(reference)) return null;
			string path = reference, typeName = null;
			int colon = reference.LastIndexOf(':');
			if (colon >= 0) { path = reference.Substring(0, colon); typeName = reference.Substring(colon + 1); }
			GameObject found = null;
			if (fileRoots != null)
			{
				if (root != null) found = path == "." || path == "" ? root.gameObject : root.Find(path)?.gameObject;
				foreach (GameObject r in fileRoots)
				{
					if (found != null) break;
					if (path == r.name) found = r;
					else if (path.StartsWith(r.name + "/")) found = r.transform.Find(path.Substring(r.name.Length + 1))?.gameObject;
				}
			}
			Object asset = found != null ? null : Resources.Load(path);
			if (found == null && asset is GameObject prefab) found = prefab;
			if (found != null)
			{
				if (typeName != null) return found.components.Find(c => c.GetType().Name == typeName);
				if (expected.IsInstanceOfType(found)) return found;
				return found.GetComponent(expected);
			}
			if (asset != null) return expected.IsInstanceOfType(asset) ? asset : null;
			if (!typeof(Component).IsAssignableFrom(expected) && expected != typeof(GameObject) && expected != typeof(Object) && !typeof(ScriptableObject).IsAssignableFrom(expected))
			{
				var placeholder = (Object)Activator.CreateInstance(expected, true);
				placeholder.name = Path.GetFileName(path);
				return placeholder;
			}
			throw new FormatException("Reference not found: " + reference);
		}
	}

	internal static class Cloner
	{
		/// <summary>Object.Instantiate: a deep copy of the object's tree, its inner references pointing into the copy, then woken.</summary>
		internal static Object Instantiate(Object original)
		{
			if (original is ScriptableObject || !(original is GameObject || original is Component))
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				Serializer.CopyFields(original, copy, new Dictionary<Object, Object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone;
			Runtime.loading++;
			try
			{
				clone = Copy(source, null, map);
				foreach (var pair in map) if (pair.Key is Component from) Serializer.CopyFields(from, pair.Value, map);
				clone.name = source.name + "(Clone)";
			}
			finally { Runtime.loading--; }
			Runtime.Activate(clone);
			return original is GameObject ? clone : map[original];
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { layer = source.layer, tag = source.tag };
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null) go.transform.SetParent(parent, false);
			if (!source.activeSelf) go.SetActive(false);
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				map[c] = go.AddComponent(c.GetType());
			}
			foreach (Transform child in source.transform.children) Copy(child.gameObject, go.transform, map);
			return go;
		}
	}
}
