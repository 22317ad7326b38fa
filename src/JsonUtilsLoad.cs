/*
 * Loads JSON from the data folder or from Resources, and copies an object's fields to and from a
 * JSON object by reflection. Serialize and Deserialize walk the same public and non-public
 * instance fields with the same type switch and recurse into fields of any other type, so output
 * from one can be read back by the other.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

using UnityEngine;

using Boomlagoon.JSON;

public class JsonUtilsLoad : MonoBehaviour 
{
	public const string JSON_DIRECTORY_NAME = "JSONs";
	/// <summary>
	/// LoadDataFromFile resolves every file name against this folder under Application.dataPath.
	/// </summary>
	public static readonly string JSON_DIRECTORY_PATH = Application.dataPath + "/" + JSON_DIRECTORY_NAME;

	public static void LoadDataFromFile(string filename, out Dictionary<string, string> data)
	{
		// The name is relative, so a.json becomes Application.dataPath followed by /JSONs/a.json.
		filename = JSON_DIRECTORY_PATH + "/" + filename;
		
		data = new Dictionary<string, string>();
		
		FileStream open = new FileStream( filename, FileMode.Open, FileAccess.Read );
		
		TextReader reader = new StreamReader( open );
		
		JSONObjectNV jsonObject = JSONObjectNV.Parse( reader.ReadToEnd() );
		
		foreach (KeyValuePair<string, JSONValue> jsonPair in jsonObject)
		{
			// Each value is taken through Str, so the result holds string values only.
			data.Add(jsonPair.Key, jsonPair.Value.Str);
		}
	}
	
	public static void LoadJsonFromFile(out JSONArray json, string path)
	{
		json = null;
		
		string st_rPath = path;
		
		// path is a Resources path loaded as a TextAsset; if no such asset exists, json stays
		// null.
		TextAsset textAsset = (TextAsset) Resources.Load(st_rPath, typeof(TextAsset));
		
		if (textAsset == null)
		{
			return;
		}
		
		string jsonContent = textAsset.text;
		
		// Whitespace-only content also yields null, without any parse attempt.
		if (string.IsNullOrEmpty(jsonContent.Trim()))
		{
			json = null;
		}
		else
		{
			json = JSONArray.Parse(jsonContent);
		}
	}

	public static JSONObjectNV Serialize(object obj)
	{
		if (obj == null)
		{
			return null;
		}

		// Properties are not included, and private fields declared in base classes are not
		// returned by GetFields.
		FieldInfo[] fields = obj.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);

		JSONObjectNV json = new JSONObjectNV();

		foreach (FieldInfo f in fields)
		{
			if (f.FieldType == typeof(int))
			{
				json.Add(f.Name, (int)f.GetValue(obj));
			}
			else if (f.FieldType == typeof(float))
			{
				json.Add(f.Name, (float)f.GetValue(obj));
			}
			else if (f.FieldType == typeof(double))
			{
				json.Add(f.Name, (double)f.GetValue(obj));
			}
			else if (f.FieldType == typeof(short))
			{
				json.Add(f.Name, (short)f.GetValue(obj));
			}
			else if (f.FieldType == typeof(byte))
			{
				json.Add(f.Name, (byte)f.GetValue(obj));
			}
			else if (f.FieldType == typeof(char))
			{
				json.Add(f.Name, (char)f.GetValue(obj));
			}
			else if (f.FieldType == typeof(long))
			{
				json.Add(f.Name, (long)f.GetValue(obj));
			}
			else if (f.FieldType == typeof(string))
			{
				json.Add(f.Name, (string)f.GetValue(obj));
			}
			else if (f.FieldType == typeof(bool))
			{
				json.Add(f.Name, (bool)f.GetValue(obj));
			}
			else if (f.FieldType.IsEnum)
			{
				// Enums are written by name, so a value Fast becomes the string Fast, which
				// Deserialize reads back with Enum.Parse.
				json.Add(f.Name, Enum.GetName(f.FieldType, f.GetValue(obj)));
			}
			else
			{
				// Any other field type becomes a nested object of its own fields; a null value
				// returns null, and the key is then left out.
				JSONObjectNV val = Serialize(f.GetValue(obj));
				if(val != null)
				{
					json.Add(f.Name, val);
				}
			}
		}

		return json;
	}

	public static void Deserialize(object obj, JSONObjectNV json)
	{
		if (obj == null || json == null)
		{
			return;
		}
		
		FieldInfo[] fields = obj.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
		
		foreach(FieldInfo f in fields)
		{
			if (f.FieldType == typeof(int))
			{
				// JSON numbers come back as double and are cast, so integer fields truncate toward
				// zero: 3.7 becomes 3.
				f.SetValue(obj, (int)json.GetNumber(f.Name));
			}
			else if (f.FieldType == typeof(float))
			{
				f.SetValue(obj, (float)json.GetNumber(f.Name));
			}
			else if (f.FieldType == typeof(double))
			{
				f.SetValue(obj, json.GetNumber(f.Name));
			}
			else if (f.FieldType == typeof(short))
			{
				f.SetValue(obj, (short)json.GetNumber(f.Name));
			}
			else if (f.FieldType == typeof(byte))
			{
				f.SetValue(obj, (byte)json.GetNumber(f.Name));
			}
			else if (f.FieldType == typeof(char))
			{
				f.SetValue(obj, (char)json.GetNumber(f.Name));
			}
			else if (f.FieldType == typeof(long))
			{
				f.SetValue(obj, (long)json.GetNumber(f.Name));
			}
			else if (f.FieldType == typeof(string))
			{
				f.SetValue(obj, json.GetString(f.Name));
			}
			else if (f.FieldType == typeof(bool))
			{
				f.SetValue(obj, json.GetBoolean(f.Name));
			}
			else if (f.FieldType.IsEnum)
			{
				f.SetValue(obj, Enum.Parse(f.FieldType, json.GetString(f.Name)));
			}
			else
			{
				// The nested value is filled in place, and a null reference field stays null. For
				// a struct, val is a boxed copy, so it has to be written back with SetValue.
				object val = f.GetValue(obj);
				Deserialize(val, json.GetObject(f.Name));
				if (f.FieldType.IsValueType)
				{
					f.SetValue(obj, val);
				}
			}
		}
	}
}
