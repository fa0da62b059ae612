// Stand-in for the Unity 4 engine (UnityEngine.dll): Resources.Load reads prefab data, Resources/<path>.json
// beside the program (System.Text.Json), into a GameObject outside the scene; any other path (art, audio,
// materials) loads null. Instantiate builds a fresh scene object from that data and runs Awake.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {

	public static class Resources {
		static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

		public static Object Load(string path) {
			GameObject prefab;
			if (cache.TryGetValue(path, out prefab)) return prefab;
			// Only prefabs stored as Resources/<path>.json beside the program load in this stub,
			// and any other asset gives null, unlike Unity, which also loads textures, audio,
			// materials and other assets placed under a Resources folder.
			string file = AppContext.BaseDirectory + "Resources/" + path + ".json";
			if (File.Exists(file)) {
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file))) {
					JsonElement data = doc.RootElement.Clone();
					prefab = build(data, path, false, null, null);
					prefab.prefab = data;
				}
			}
			return cache[path] = prefab;
		}

		internal static Object instantiate(Object original) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			// This stub throws for anything but a GameObject returned by Load, unlike Unity, where
			// Instantiate clones any Object, including scene objects and single components.
			if (source == null || source.prefab == null)
				throw new NotSupportedException("Instantiate: only prefabs from Resources.Load can be instantiated here");
			List<Component> made = new List<Component>();
			GameObject go = build(source.prefab.Value, source.name, true, null, made);
			go.name = source.name + "(Clone)";
			foreach (Component c in made) if (c.gameObject.activeInHierarchy) Engine.awake(c);
			return go;
		}

		// {"name", "tag", "layer", "active", "components": [{"type", field: value...}], "children": [...]}
		static GameObject build(JsonElement e, string prefab, bool scene, Transform parent, List<Component> made) {
			JsonElement v;
			GameObject go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : "", scene);
			go.transform.parent = parent;
			foreach (JsonProperty p in e.EnumerateObject()) {
				switch (p.Name) {
				case "name": case "components": case "children": break;
				case "tag": go.tag = p.Value.GetString() == "" ? "Untagged" : p.Value.GetString(); break;
				case "layer": go.layer = p.Value.GetInt32(); break;
				case "active": go.active = p.Value.GetBoolean(); break;
				default: throw new InvalidDataException("prefab " + prefab + ": unknown key " + p.Name);
				}
			}
			if (e.TryGetProperty("components", out v))
				foreach (JsonElement ce in v.EnumerateArray()) {
					string type = ce.GetProperty("type").GetString();
					Component c;
					if (type == "Transform") c = go.transform;
					else {
						Type t = Engine.componentType(type);
						if (t == null) throw new InvalidDataException("prefab " + prefab + ": no component class " + type);
						c = go.addRaw(t);
						if (made != null) made.Add(c);
					}
					foreach (JsonProperty f in ce.EnumerateObject())
						if (f.Name != "type") set(c, f.Name, f.Value, prefab);
				}
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement ch in v.EnumerateArray()) build(ch, prefab, scene, go.transform, made);
			return go;
		}

		// A public field or settable property, inherited ones too.
		static void set(object target, string name, JsonElement value, string prefab) {
			foreach (MemberInfo m in target.GetType().GetMember(name, BindingFlags.Public | BindingFlags.Instance)) {
				FieldInfo f = m as FieldInfo;
				if (f != null && !f.IsInitOnly) {
					f.SetValue(target, convert(value, f.FieldType, prefab, name));
					return;
				}
				PropertyInfo p = m as PropertyInfo;
				if (p != null && p.GetSetMethod() != null) {
					p.SetValue(target, convert(value, p.PropertyType, prefab, name));
					return;
				}
			}
			throw new InvalidDataException("prefab " + prefab + ": " + target.GetType().Name + " has no field " + name);
		}

		static float[] floats(JsonElement v) {
			float[] a = new float[v.GetArrayLength()];
			int i = 0;
			foreach (JsonElement x in v.EnumerateArray()) a[i++] = x.GetSingle();
			return a;
		}

		static object convert(JsonElement v, Type type, string prefab, string name) {
			if (v.ValueKind == JsonValueKind.Null) return null;
			if (type == typeof(string)) return v.GetString();
			if (type == typeof(bool)) return v.GetBoolean();
			if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt32());
			if (type.IsPrimitive) return Convert.ChangeType(v.GetDouble(), type);
			if (type == typeof(LayerMask)) return (LayerMask)v.GetInt32();
			if (type == typeof(Vector3)) { float[] a = floats(v); return new Vector3(a[0], a[1], a[2]); }
			if (type == typeof(Vector2)) { float[] a = floats(v); return new Vector2(a[0], a[1]); }
			if (type == typeof(Color)) { float[] a = floats(v); return new Color(a[0], a[1], a[2], a.Length > 3 ? a[3] : 1); }
			if (type.IsArray && v.ValueKind == JsonValueKind.Array) {
				Type el = type.GetElementType();
				Array arr = Array.CreateInstance(el, v.GetArrayLength());
				int i = 0;
				foreach (JsonElement x in v.EnumerateArray()) arr.SetValue(convert(x, el, prefab, name), i++);
				return arr;
			}
			if (v.ValueKind == JsonValueKind.Object && !type.IsAbstract) {
				object o = Activator.CreateInstance(type, true);
				foreach (JsonProperty p in v.EnumerateObject()) set(o, p.Name, p.Value, prefab);
				return o;
			}
			throw new InvalidDataException("prefab " + prefab + ": cannot read " + name + " (" + type.Name + ") from " + v.GetRawText());
		}
	}
}
