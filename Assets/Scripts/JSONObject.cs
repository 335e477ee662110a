/*
 * A small wrapper over a LitJson object for building requests and reading fields; ToString gives
 * compact JSON text.
 */
using UnityEngine;
using LitJson;

public class JSONObject
{
	private JsonData data;

	public JSONObject()
	{
		data = new JsonData();
		data.SetJsonType(JsonType.Object);
	}

	/// <summary>
	/// Replaces the data with whatever the text parses to, which need not be an object.
	/// </summary>
	public void ParseJson(string pText)
	{
		data = JsonMapper.ToObject(pText);
	}

	#region Read

	public string getStr(string pKey)
	{
		// Missing or null keys read as empty; other values are converted with ToString.
		if (!data.ContainsKey(pKey) || data[pKey] == null)
			return string.Empty;
		return data[pKey].ToString();
	}

	public int getInt(string pKey)
	{
		if (!data.ContainsKey(pKey) || data[pKey] == null)
			return 0;
		// Reads the number through its text, so a non-integer value makes int.Parse throw.
		return int.Parse(data[pKey].ToString());
	}

	#endregion

	#region Write

	public void AddField(string pKey, string pValue)
	{
		// An existing key is overwritten.
		data[pKey] = pValue;
	}

	public void AddField(string pKey, int pValue)
	{
		data[pKey] = pValue;
	}

	public void AddField(string pKey, long pValue)
	{
		data[pKey] = pValue;
	}

	#endregion

	public string print()
	{
		return ToString();
	}

	public override string ToString()
	{
		return data.ToJson();
	}
}
