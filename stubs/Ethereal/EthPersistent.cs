// Replacement for the studio's Ethereal library (EthPersistent): saved values kept in a JSON file,
// read at first use and rewritten on each save, so they survive a restart. The file is the
// environment variable MANOTAS_SAVE if set, else manotas.save.json in the current directory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public class EthPersistent {
	private static EthPersistent instance;
	private static string file;
	private readonly string path;
	private readonly Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();

	private EthPersistent(string path) {
		this.path = path;
		try {
			if (File.Exists(path))
				values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) ?? values;
		} catch (Exception e) {
			Console.Error.WriteLine("EthPersistent: cannot read " + path + ": " + e.Message);
		}
	}

	public static EthPersistent getInstance() {
		if (instance == null)
			instance = new EthPersistent(file ?? Environment.GetEnvironmentVariable("MANOTAS_SAVE") ?? "manotas.save.json");
		return instance;
	}

	// Host hook: use this file from now on (the next getInstance reads it).
	public static void setFile(string path) {
		file = path;
		instance = null;
	}

	public int getInt(string key, int def) {
		JsonElement v;
		int i;
		return values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out i) ? i : def;
	}
	public float getFloat(string key, float def) {
		JsonElement v;
		float f;
		return values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number && v.TryGetSingle(out f) ? f : def;
	}
	public string getString(string key, string def) {
		JsonElement v;
		return values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : def;
	}

	public void saveInt(string key, int value) { save(key, JsonSerializer.SerializeToElement(value)); }
	public void saveFloat(string key, float value) { save(key, JsonSerializer.SerializeToElement(value)); }
	public void saveString(string key, string value) { save(key, JsonSerializer.SerializeToElement(value)); }

	private void save(string key, JsonElement value) {
		values[key] = value;
		string dir = Path.GetDirectoryName(Path.GetFullPath(path));
		Directory.CreateDirectory(dir);
		string tmp = path + ".tmp";
		File.WriteAllText(tmp, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
		File.Move(tmp, path, true);
	}
}
