// Stand-in for PlayerPrefsX, the small third-party Unity script that keeps arrays in PlayerPrefs.
// An int array is kept as one comma-separated string under its key.
using System;
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX {
	/// <summary>The saved array, or defaultSize copies of defaultValue when the key is missing.</summary>
	public static int[] GetIntArray(string key, int defaultValue, int defaultSize) {
		if (!PlayerPrefs.HasKey(key)) {
			int[] filled = new int[defaultSize];
			for (int i = 0; i < defaultSize; i++) {
				filled[i] = defaultValue;
			}
			return filled;
		}
		string text = PlayerPrefs.GetString(key);
		if (text.Length == 0) {
			return new int[0];
		}
		string[] parts = text.Split(',');
		int[] values = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++) {
			values[i] = int.Parse(parts[i], CultureInfo.InvariantCulture);
		}
		return values;
	}

	public static void SetIntArray(string key, int[] value) {
		string[] parts = Array.ConvertAll(value, delegate(int i) { return i.ToString(CultureInfo.InvariantCulture); });
		PlayerPrefs.SetString(key, string.Join(",", parts));
	}
}
