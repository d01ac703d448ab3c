using UnityEngine;

/// <summary>
/// Arrays kept in PlayerPrefs. A bool array is stored as one string, "1" for true and "0" for
/// false, so "100000" is six medals with the first one earned.
/// </summary>
public static class PlayerPrefsX
{
	public static void SetBoolArray(string key, bool[] boolArray)
	{
		var chars = new char[boolArray.Length];
		for (int i = 0; i < boolArray.Length; i++)
		{
			chars[i] = boolArray[i] ? '1' : '0';
		}
		PlayerPrefs.SetString(key, new string(chars));
	}

	/// <summary>
	/// An absent key gives an empty array.
	/// </summary>
	public static bool[] GetBoolArray(string key)
	{
		string stored = PlayerPrefs.GetString(key);
		var boolArray = new bool[stored.Length];
		for (int i = 0; i < stored.Length; i++)
		{
			boolArray[i] = stored[i] == '1';
		}
		return boolArray;
	}
}
