// Stand-in for the native keychain plug-in (KeyChainBinding): string items and a device id,
// kept in one small JSON file under the folder given to Init, named by its key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public static class KeyChainBinding
{
	class Store
	{
		public string Id { get; set; }
		public Dictionary<string, string> Items { get; set; } = new Dictionary<string, string>();
	}

	// Until Init names the file, items are kept in memory only.
	static string filePath;
	static Store store = new Store();

	public static void Init(string path, string key)
	{
		Directory.CreateDirectory(path);
		filePath = Path.Combine(path, key);
		store = File.Exists(filePath)
			? JsonSerializer.Deserialize<Store>(File.ReadAllText(filePath))
			: new Store();
	}

	/// <summary>The stored value, or null when there is none.</summary>
	public static string GetItem(string key)
	{
		string value;
		return store.Items.TryGetValue(key, out value) ? value : null;
	}

	public static void SetItem(string key, string value)
	{
		store.Items[key] = value;
		Save();
	}

	public static void DeleteItem(string key)
	{
		if (store.Items.Remove(key)) Save();
	}

	/// <summary>This keychain's id: made once, then kept.</summary>
	public static string GetId()
	{
		if (store.Id == null)
		{
			store.Id = Guid.NewGuid().ToString();
			Save();
		}
		return store.Id;
	}

	static void Save()
	{
		if (filePath != null) File.WriteAllText(filePath, JsonSerializer.Serialize(store));
	}
}
